using System;
using System.Collections;
using System.Text;

using ZenreTra.Sdk.Addin.Model;

namespace ZenreTra.Sdk.Addin.Exceptions
{
	/// <summary>
	/// Collects the errors one add-in command ran into; Message tells what went wrong and
	/// SuggestedFix what the user can do about it, and callers show the two together.
	/// </summary>
	internal class AddinException : Exception
	{
		internal enum ErrorCode
		{
			ErrorProjectNotEnabled,
			ErrorConnectionIdPropertyNotSet,
			ErrorParsingConfigFile,
			ErrorWritingBackendPropertiesFailed,
			ErrorSameCodeElementInMultipleProjects,
			ErrorLoginFailed
		}

		private VAProject project;
		private ArrayList texts = new ArrayList();
		private ArrayList fixes = new ArrayList();

		public AddinException()
		{
		}

		public AddinException(VAProject _project)
		{
			project = _project;
		}

		/// <summary>Adds an error; info names what the error is about.</summary>
		public void Add(ErrorCode code, string info)
		{
			AddText(GetText(code) + info, code);
		}

		/// <summary>Adds an error with the description of its cause.</summary>
		public void AddWithDesc(ErrorCode code, string desc)
		{
			AddText(GetText(code) + " Cause: " + desc, code);
		}

		private void AddText(string text, ErrorCode code)
		{
			texts.Add(text);
			string fix = GetFix(code);
			if (!fixes.Contains(fix))
				fixes.Add(fix);
		}

		private static string GetText(ErrorCode code)
		{
			switch (code)
			{
				case ErrorCode.ErrorProjectNotEnabled:
					return "The project is not enabled for OpenAccess.";
				case ErrorCode.ErrorConnectionIdPropertyNotSet:
					return "The project property 'ConnectionId' is not set.";
				case ErrorCode.ErrorParsingConfigFile:
					return "The config file could not be read.";
				case ErrorCode.ErrorWritingBackendPropertiesFailed:
					return "Writing the backend configuration to the config file failed.";
				case ErrorCode.ErrorSameCodeElementInMultipleProjects:
					return "The selected code element exists in more than one project:\n";
				case ErrorCode.ErrorLoginFailed:
					return "Login to the database failed.";
			}
			return code.ToString();
		}

		private static string GetFix(ErrorCode code)
		{
			switch (code)
			{
				case ErrorCode.ErrorProjectNotEnabled:
					return "Run the 'Enable Project' wizard on the project first.";
				case ErrorCode.ErrorConnectionIdPropertyNotSet:
					return "Set the project property 'ConnectionId' or run the 'Enable Project' wizard.";
				case ErrorCode.ErrorParsingConfigFile:
					return "Check the file named by the project property 'ConfigFile'.";
				case ErrorCode.ErrorWritingBackendPropertiesFailed:
					return "Check that the config file is not write protected.";
				case ErrorCode.ErrorSameCodeElementInMultipleProjects:
					return "Select the element in the project it belongs to.";
				case ErrorCode.ErrorLoginFailed:
					return "Check server, database, user and password of the connection.";
			}
			return "";
		}

		public override string Message
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				if (project != null)
					sb.Append("Project '").Append(project.Name).Append("': ");
				foreach (string text in texts)
					sb.Append(text).Append("\n");
				return sb.ToString();
			}
		}

		/// <summary>Starts on a line of its own, so it can be appended to Message directly.</summary>
		public string SuggestedFix
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (string fix in fixes)
					sb.Append("\nSuggested fix: ").Append(fix);
				return sb.ToString();
			}
		}
	}
}
