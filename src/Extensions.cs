using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using HtmlAgilityPack;
using Norvovex.Cms.Abstraction;

namespace Norvovex.Cms
{
	public static class Extensions
	{
		// drops the control characters that break HTML, XML and JSON output
		public static string ToSafeChars(this string text)
		{
			return text == null ? null : new string(text.Where(c => !char.IsControl(c) || c == '\r' || c == '\n' || c == '\t').ToArray());
		}

		// replaces {Name} with the value of the model's property Name
		public static string ReplaceProperties(this string text, object model)
		{
			if (text == null || model == null)
				return text;
			foreach (var p in model.ToDictionary())
				text = text.Replace("{" + p.Key + "}", Convert.ToString(p.Value, CultureInfo.CurrentCulture));
			return text;
		}

		public static string HtmlToText(this string html)
		{
			if (string.IsNullOrWhiteSpace(html))
				return html;
			var doc = new HtmlDocument();
			doc.LoadHtml(html);
			foreach (var node in doc.DocumentNode.SelectNodes("//script|//style") ?? Enumerable.Empty<HtmlNode>())
				node.Remove();
			var text = string.Join(" ", doc.DocumentNode.DescendantsAndSelf().Where(x => x.NodeType == HtmlNodeType.Text).Select(x => HttpUtility.HtmlDecode(x.InnerText)));
			return Regex.Replace(text, @"\s+", " ").Trim();
		}

		public static string JoinAsString(this IEnumerable<string> items, string separator)
		{
			return items == null ? "" : string.Join(separator, items);
		}

		public static string ToUrlSlug(this string text)
		{
			if (text == null)
				return null;
			var sb = new StringBuilder();
			foreach (var c in text.Replace("ı", "i").Replace("İ", "i").Normalize(NormalizationForm.FormD).ToLowerInvariant())
			{
				if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
					sb.Append(char.IsLetterOrDigit(c) && c < 128 ? c : '-');
			}
			return Regex.Replace(sb.ToString(), "-+", "-").Trim('-');
		}

		public static Dictionary<string, object> ToDictionary(this object obj)
		{
			return obj.GetType().GetProperties().ToDictionary(p => p.Name, p => p.GetValue(obj));
		}

		// ~/… virtual path of a file under the web root
		public static string RelativePath(this HttpContext context, string fullPath)
		{
			var root = context.Server.MapPath("~/").TrimEnd('/', '\\');
			return "~" + fullPath.Substring(root.Length).Replace('\\', '/');
		}

		// one page of the query: sort is "Member [ASC|DESC], …", take 0 takes all
		public static DataResult<IEnumerable<T>> ToDataSourceResult<T>(this IQueryable<T> query, int skip, int take, string sort)
		{
			var count = query.Count();
			var first = true;
			foreach (var part in (sort ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				var words = part.Trim().Split(' ');
				var x = Expression.Parameter(typeof(T), "x");
				var member = Expression.PropertyOrField(x, words[0]);
				var desc = words.Length > 1 && words[1].Equals("DESC", StringComparison.OrdinalIgnoreCase);
				var method = (first ? "OrderBy" : "ThenBy") + (desc ? "Descending" : "");
				query = query.Provider.CreateQuery<T>(Expression.Call(typeof(Queryable), method, new[] { typeof(T), member.Type }, query.Expression, Expression.Lambda(member, x)));
				first = false;
			}
			if (take > 0)
				query = query.Skip(skip).Take(take);
			return new DataResult<IEnumerable<T>>
			{
				Success = true,
				StatusCode = 200,
				Data = query.ToList(),
				Count = count,
				PageSize = take,
				PageNo = take > 0 ? skip / take + 1 : 1
			};
		}
	}
}
