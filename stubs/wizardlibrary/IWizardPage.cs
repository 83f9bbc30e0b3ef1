// Stands in for InsideVSNet.WizardLibrary (the wizard frame of the book "Inside Microsoft Visual
// Studio .NET"), which no package registry serves: the page contract, written from the pages of
// the Enable Project wizard (016 Wizards/EnableProject/Page1-Page4).
using System;
using System.Drawing;

namespace InsideVSNet.WizardLibrary
{
	/// <summary>
	/// One page of a WizardLibrary wizard. Pages are UserControls; the wizard shows one at a time
	/// in its page area and asks it before moving on.
	/// </summary>
	public interface IWizardPage
	{
		/// <summary>Called once, when the page is added to the wizard.</summary>
		void Initialize(WizardLibrary baseWizard);

		/// <summary>Called each time the page is shown.</summary>
		void PageEntered();

		/// <summary>Called each time the user leaves the page, forwards or backwards.</summary>
		void PageLeaved();

		/// <summary>Asked before Next or Finish; false keeps the user on the page.</summary>
		bool VerifyNext();

		/// <summary>First round of work on Finish, page by page in order.</summary>
		void PerformWork1(WizardLibrary baseWizard);

		/// <summary>Second round of work on Finish, after every page's PerformWork1.</summary>
		void PerformWork2(WizardLibrary baseWizard);

		void ShowHelp();

		string HeadingLabel { get; }

		string DescriptionLabel { get; }

		Image Icon { get; }
	}
}
