/*
 * Reads and writes products that have default-language and English fields. GetAll projects rows
 * into view models. Create and Update each write one row and report any exception as false, while
 * CreateUpdate chooses between them by Id and returns null on failure. The Excel variants do the
 * same keyed by product Code, so imported rows match existing ones by code instead of Id. Every
 * write derives both URL slugs from the names and does not take them from the model.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Norvovex.Cms.Models;
using Norvovex.Cms.Models.ViewModels;
using Norvovex.Cms.Abstraction;

namespace Norvovex.Cms.Services
{
    public class ProductService : BaseService
    {
        /// <summary>
        /// Exposes the same product set that the methods below reach through Db.
        /// </summary>
        public DbSet<Product> Context { get; }
        public ProductService()
        {
            Context = Db.Products;
        }
        /// <summary>
        /// Returns a query that has not yet run, so callers can add filters that execute in the
        /// database.
        /// </summary>
        public IQueryable<ProductViewModel> GetAll()
        {
            return Db.Products.Select(x => new ProductViewModel
            {
                Id = x.Id,
                Code = x.Code,
                Name = x.Name,
                NameEn = x.NameEn,
                Description = x.Description,
                DescriptionEn = x.DescriptionEn,
                ProductGroup = x.ProductGroup,
                ProductGroupEn = x.ProductGroupEn,
                Weight = x.Weight,
                Dimension = x.Dimension,
                MaterialType = x.MaterialType,
                MaterialTypeEn = x.MaterialTypeEn,
                Thickness = x.Thickness,
                IsNew = x.IsNew,
                HasPatent = x.HasPatent,
                Url = x.Url,
                UrlEn = x.UrlEn,
                PageId = x.PageId,
                CreatedOn = x.CreatedOn,
                CreatedBy = x.CreatedBy,
                ModifiedOn = x.ModifiedOn,
                ModifiedBy = x.ModifiedBy
            });
        }

        public ProductViewModel Get(Guid id)
        {
            // Null when no product has this Id.
            return GetAll().FirstOrDefault(x => x.Id == id);
        }

        public bool Create(ProductViewModel model)
        {
            try
            {
                // A caller-supplied Id is kept, so the Id that CreateUpdate generates is the one
                // stored.
                var entity = new Product()
                {
                    Id = model.Id == Guid.Empty ? Guid.NewGuid() : model.Id,
                    Code = model.Code,
                    Name = model.Name,
                    NameEn = model.NameEn,
                    Description = model.Description,
                    DescriptionEn = model.DescriptionEn,
                    ProductGroup = model.ProductGroup,
                    ProductGroupEn = model.ProductGroupEn,
                    Weight = model.Weight,
                    Dimension = model.Dimension,
                    MaterialType = model.MaterialType,
                    MaterialTypeEn = model.MaterialTypeEn,
                    Thickness = model.Thickness,
                    IsNew = model.IsNew,
                    HasPatent = model.HasPatent,
                    Url = model.Name.ToUrlSlug(),
                    UrlEn = model.NameEn.ToUrlSlug(),
                    PageId = model.PageId,
                    CreatedOn = DateTime.Now,
                    CreatedBy = CurrentUser?.Id ?? Guid.Empty,
                    ModifiedOn = DateTime.Now,
                    ModifiedBy = CurrentUser?.Id ?? Guid.Empty
                };
                Db.Products.Add(entity);
                Db.SaveChanges();

                return true;
            }
            catch (Exception)
            {
                // Any failure while building or saving the row is reported only as false, and the
                // exception is discarded.
                return false;
            }
        }

        public bool Update(ProductViewModel model)
        {
            try
            {
                // When no row has this Id, the first assignment below throws and the method
                // returns false.
                var entity = Db.Products.FirstOrDefault(x => x.Id == model.Id);

                entity.Code = model.Code;
                entity.Name = model.Name;
                entity.NameEn = model.NameEn;
                entity.Description = model.Description;
                entity.DescriptionEn = model.DescriptionEn;
                entity.ProductGroup = model.ProductGroup;
                entity.ProductGroupEn = model.ProductGroupEn;
                entity.Weight = model.Weight;
                entity.Dimension = model.Dimension;
                entity.MaterialType = model.MaterialType;
                entity.MaterialTypeEn = model.MaterialTypeEn;
                entity.Thickness = model.Thickness;
                entity.IsNew = model.IsNew;
                entity.HasPatent = model.HasPatent;
                // Slugs follow the current names, so renaming a product changes its URLs.
                entity.Url = model.Name.ToUrlSlug();
                entity.UrlEn = model.NameEn.ToUrlSlug();
                entity.PageId = model.PageId;
                entity.ModifiedOn = DateTime.Now;
                entity.ModifiedBy = CurrentUser?.Id ?? Guid.Empty;

                // The row was loaded through this context, so saving writes the tracked changes
                // without an explicit update call.
                Db.SaveChanges();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public ProductViewModel CreateUpdate(ProductViewModel model)
        {
            // The Id is filled in before the existence check, so a blank Id always leads to Create
            // and the returned model carries the new Id.
            if (model.Id == Guid.Empty)

                model.Id = Guid.NewGuid();

            if (GetAll().Any(x => x.Id == model.Id))
            {
                // Null signals that the underlying write failed.
                if (!Update(model)) return null;
            }
            else
            {
                if (!Create(model)) return null;
            }

            return model;
        }

        public void Delete(ProductViewModel model)
        {
            var entity = Db.Products.FirstOrDefault(x => x.Id == model.Id);
            // A missing product is ignored and not treated as an error.
            if (entity == null)
                return;
            Db.Products.Remove(entity);
            Db.SaveChanges();
        }

        public bool UpdateExcel(ProductViewModel model)
        {
            try
            {
                // Matches by Code; if several products share a code, the first one found is
                // updated.
                var entity = Db.Products.FirstOrDefault(x => x.Code == model.Code);
                // The stored Id is copied back so that the model returned by CreateUpdateExcel
                // names the existing row and not the Id generated for it.
                model.Id = entity.Id;
                entity.Code = model.Code;
                entity.Name = model.Name;
                entity.NameEn = model.NameEn;
                entity.Description = model.Description;
                entity.DescriptionEn = model.DescriptionEn;
                entity.ProductGroup = model.ProductGroup;
                entity.ProductGroupEn = model.ProductGroupEn;
                entity.Url = model.Name.ToUrlSlug();
                entity.UrlEn = model.NameEn.ToUrlSlug();
                entity.Weight = model.Weight;
                entity.Dimension = model.Dimension;
                entity.MaterialType = model.MaterialType;
                entity.MaterialTypeEn = model.MaterialTypeEn;
                entity.Thickness = model.Thickness;
                entity.IsNew = model.IsNew;
                entity.HasPatent = model.HasPatent;
                // Unlike Update, PageId is not written here, so an import keeps each product's
                // existing page link.
                entity.ModifiedOn = DateTime.Now;
                entity.ModifiedBy = CurrentUser?.Id ?? Guid.Empty;

                Db.SaveChanges();

                return true;

            }
            catch
            {
                return false;
            }
        }

        public ProductViewModel CreateUpdateExcel(ProductViewModel model)
        {
            if (model.Id == Guid.Empty)
            {
                // This Id is used only when the code is new; for an existing code, UpdateExcel
                // replaces it with the stored Id.
                model.Id = Guid.NewGuid();
            }

            // Existence is decided by Code, not by Id.
            if (GetAll().Any(x => x.Code == model.Code))
            {
                if (!UpdateExcel(model)) return null;
            }
            else
            {
                if (!Create(model)) return null;
            }

            return model;
        }

        public void DeleteExcel(ProductViewModel model)
        {
            // Deletes the first product with this code, or does nothing if no product has it.
            var entity = Db.Products.FirstOrDefault(x => x.Code == model.Code);
            if (entity == null)
                return;
            Db.Products.Remove(entity);
            Db.SaveChanges();
        }

        public ProductViewModel GetExcel(string Code)
        {
            // Null when no product has this code.
            return GetAll().FirstOrDefault(x => x.Code == Code);
        }


    }
}
