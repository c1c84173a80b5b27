/*
 * Holds the shared enums for record status and audit event kinds.
 */
using System.ComponentModel.DataAnnotations;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using HtmlAgilityPack;
using Norvovex.Cms.Abstraction;


namespace Norvovex.Cms
{
	public class Config
	{
		/// <summary>
		/// Statuses are stored as integers, with Deleted as -1.
		/// </summary>
		public enum Statues
		{
			Deleted = -1,
			Passive = 0,
			Active = 1,
			WaitingApprovel = 2,
		}
		public enum AuditType
		{
			Success = 65001, Error = 65002, SignOut = 65003,
		}
	}
}
