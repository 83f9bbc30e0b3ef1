using System;

namespace ZenreTra.Sdk.Addin.Model
{
	/// <summary>
	/// The ids the host uses for languages (code model language) and project kinds.
	/// </summary>
	internal class ProjectType
	{
		/// <summary>code model language C#</summary>
		public const string CSHARP_PROJECT = "{B5E9BD34-6D3E-4B5D-925E-8A43B79820B4}";
		/// <summary>code model language Visual Basic</summary>
		public const string VBASIC_PROJECT = "{B5E9BD33-6D3E-4B5D-925E-8A43B79820B4}";
		/// <summary>project kind C#</summary>
		public const string PROJECT_CSHARP = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}";
		/// <summary>project kind Visual Basic</summary>
		public const string PROJECT_VBASIC = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}";
		/// <summary>project kind web site</summary>
		public const string WEBSITE_PROJECT = "{E24C65DC-7377-472B-9ABA-BC803B73C61A}";
	}
}
