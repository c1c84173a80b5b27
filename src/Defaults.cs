using System;

namespace Norvovex.Cms
{
	public static class Defaults
	{
		public static class Users
		{
			public static readonly Guid Performans = new Guid("10000000-0000-0000-0000-000000000000");
		}

		public static class Groups
		{
			public static readonly Guid Everyone = Guid.Empty;
			public static readonly Guid Performans = new Guid("10000000-0000-0000-0000-000000000000");
		}
	}

	public enum RecordTypeProperty
	{
		KayitliMembership = 1,
		KayitliLibrary = 2
	}
}
