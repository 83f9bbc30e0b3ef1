/*
 * Shows the mapping editor for one field by picking one of three child panels, all placed at the
 * same point inside one group box. ActivateUserControl reads the field's category, and for
 * associations also its component type code. It hides the other panels, activates the chosen one
 * with the metadata and field, makes it visible and copies that panel's help namespace into this
 * control's own help provider. GetHelpProvider hands that provider to the host, so it reflects the
 * panel activated last. With no field, or a category that no case matches, all panels are hidden.
 */
namespace OpenAccess.Sdk.Addin.UserControls.Voa.Field
{
   using System.Windows.Forms;
   using OpenAccess.Sdk.IDEMetaData;
   using OpenAccess.Sdk.Addin.Model;
  
   /// <summary>
   /// Wizardate für die ganze Spalte.
   /// </summary>
   internal class MainFieldUserControl : System.Windows.Forms.UserControl
   {
#region UserControlElements

      /// <summary>
      /// Holds all three panels; each sits at (8, 16), so only their Visible flags decide which one
      /// the user sees.
      /// </summary>
      private System.Windows.Forms.GroupBox GroupBoxMapping;
      private BaseReferenceFieldUserControl baseReferenceFieldUserControl;
      private ReferencesUserControl referencesUserControl;
      private MapUserControl mapUserControl;
      private HelpProvider helpProvider1;
#endregion UserControlElements

#region MemberElements
      /// <summary>
      /// Overwritten on every call to ActivateUserControl, including calls with a null field.
      /// </summary>
      private VSMetadata metadata = null;
      private System.ComponentModel.Container components = null;
#endregion MemberElements

#region Constructor
      public MainFieldUserControl()
      {
         InitializeComponent();  
      }
#endregion Constructor
#region overrided
      protected override void Dispose( bool disposing )
      {
         if( disposing )
         {
            if( components != null )
            {
               components.Dispose();
            }
         }
         base.Dispose( disposing );
      }
#endregion overrided
#region Designer-Methode
      /// <summary> 
      /// Erforderliche Methode für die Designerunterstützung. 
      /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
      /// </summary>
      private void InitializeComponent()
      {
         this.GroupBoxMapping = new System.Windows.Forms.GroupBox();
         this.referencesUserControl = new ReferencesUserControl();
         this.baseReferenceFieldUserControl = new BaseReferenceFieldUserControl();
         this.helpProvider1 = new System.Windows.Forms.HelpProvider();
         this.mapUserControl = new MapUserControl();
         this.GroupBoxMapping.SuspendLayout();
         this.SuspendLayout();
         // 
         // GroupBoxMapping
         // 
         this.GroupBoxMapping.Controls.Add(this.referencesUserControl);
         this.GroupBoxMapping.Controls.Add(this.baseReferenceFieldUserControl);
         this.GroupBoxMapping.Controls.Add(this.mapUserControl);
         this.GroupBoxMapping.Location = new System.Drawing.Point(0, 0);
         this.GroupBoxMapping.Name = "GroupBoxMapping";
         this.GroupBoxMapping.Size = new System.Drawing.Size(368, 685);
         this.GroupBoxMapping.TabIndex = 0;
         this.GroupBoxMapping.TabStop = false;
         this.GroupBoxMapping.Text = "Mapping";
         // 
         // referencesUserControl
         // 
         this.referencesUserControl.Location = new System.Drawing.Point(8, 16);
         this.referencesUserControl.Name = "referencesUserControl";
         this.referencesUserControl.Size = new System.Drawing.Size(352, 667);
         this.referencesUserControl.TabIndex = 1;
         // 
         // baseReferenceFieldUserControl
         // 
         this.baseReferenceFieldUserControl.Location = new System.Drawing.Point(8, 16);
         this.baseReferenceFieldUserControl.Name = "baseReferenceFieldUserControl";
         this.baseReferenceFieldUserControl.Size = new System.Drawing.Size(352, 480);
         this.baseReferenceFieldUserControl.TabIndex = 0;
         // 
         // mapUserControl
         // 
         this.mapUserControl.Location = new System.Drawing.Point(8, 16);
         this.mapUserControl.Name = "mapUserControl";
         this.mapUserControl.Size = new System.Drawing.Size(322, 579);
         this.mapUserControl.TabIndex = 2;
         // 
         // MainFieldUserControl
         // 
         this.Controls.Add(this.GroupBoxMapping);
         this.Name = "MainFieldUserControl";
         this.Size = new System.Drawing.Size(368, 686);
         this.GroupBoxMapping.ResumeLayout(false);
         this.ResumeLayout(false);

      }
#endregion Designer-Methode

      /// <summary>
      /// Must be called each time the edited field changes; fullTypeItem is passed on only to the
      /// references panel.
      /// </summary>
      public void ActivateUserControl( VSMetadata metadata, IMdField mdField, string fullTypeItem )
      {
         this.metadata = metadata;

         if( mdField != null )
         {
            int myFieldCategory =  0;

            myFieldCategory = mdField.getCategory();

            // getCategory returns an int, so each case casts its MetaFieldCategory constant to int
            // for the comparison.
            switch( myFieldCategory )
            {
               // The Base, Primivitive and Unknown categories all share the base reference panel.
               case ( int )OpenAccess.Sdk.Constants.MetaFieldCategory.Base:
               case ( int )OpenAccess.Sdk.Constants.MetaFieldCategory.Primivitive:
               case ( int )OpenAccess.Sdk.Constants.MetaFieldCategory.Unknown:
                  referencesUserControl.Visible = false;
                  mapUserControl.Visible = false;
                  baseReferenceFieldUserControl.ActivateUserControl( metadata, mdField );
                  baseReferenceFieldUserControl.Visible = true;
                  helpProvider1.HelpNamespace = baseReferenceFieldUserControl.GetHelpProvider().HelpNamespace;
                  break;
               case ( int )OpenAccess.Sdk.Constants.MetaFieldCategory.Reference:
                  baseReferenceFieldUserControl.Visible = false;
                  mapUserControl.Visible = false;
                  referencesUserControl.ActivateUserControl( metadata, mdField, fullTypeItem );
                  referencesUserControl.Visible = true;
                  helpProvider1.HelpNamespace = referencesUserControl.GetHelpProvider().HelpNamespace;
                  break;

               case ( int )OpenAccess.Sdk.Constants.MetaFieldCategory.Association:
                  {
                     // Associations are split further by their component type code rather than by
                     // category.
                     int myFieldType = mdField._getFieldComponentTypeCode();

                     // Unsupported, one-to-many, one-to-one and many-to-many types go to the
                     // references panel, just like the Reference category.
                     if( myFieldType == ( int )OpenAccess.Sdk.Constants.MetaFieldType.Unsupported
                        || myFieldType == ( int )OpenAccess.Sdk.Constants.MetaFieldType.TypeOneToMany
                        || myFieldType == ( int )OpenAccess.Sdk.Constants.MetaFieldType.TypeOneToOne
                        || myFieldType == ( int )OpenAccess.Sdk.Constants.MetaFieldType.TypeManyToMany )
                     {
                        baseReferenceFieldUserControl.Visible = false;
                        mapUserControl.Visible = false;
                        referencesUserControl.ActivateUserControl( metadata, mdField, fullTypeItem );
                        referencesUserControl.Visible = true;
                        helpProvider1.HelpNamespace = referencesUserControl.GetHelpProvider().HelpNamespace;
                     }
                     else if( myFieldType == ( int )OpenAccess.Sdk.Constants.MetaFieldType.Unknown )
                     {
                        // An Unknown component type shows no panel, unlike the Unknown category,
                        // which shows the base reference panel.
                        this.DontShowAnyFieldUserControls();
                     }
                     else
                     {
                        // Any other component type is edited with the base reference panel.
                        referencesUserControl.Visible = false;
                        mapUserControl.Visible = false;
                        baseReferenceFieldUserControl.ActivateUserControl( metadata, mdField );
                        baseReferenceFieldUserControl.Visible = true;
                        helpProvider1.HelpNamespace = baseReferenceFieldUserControl.GetHelpProvider().HelpNamespace;
                     }
                  }
                  break;
               // Fetch groups are the only category that uses the map panel.
               case ( int )OpenAccess.Sdk.Constants.MetaFieldCategory.FetchGroup:
                  {
                     referencesUserControl.Visible = false;
                     baseReferenceFieldUserControl.Visible = false;
                     mapUserControl.ActivateUserControl( metadata, mdField );
                     mapUserControl.Visible = true;
                     helpProvider1.HelpNamespace = mapUserControl.GetHelpProvider().HelpNamespace;
                  }
                  break;

               default:
                  this.DontShowAnyFieldUserControls();
                  break;
            }
         }
         else
         {
            // A null field hides every panel; the help namespace is not reset and keeps the value
            // from the last activated panel.
            this.DontShowAnyFieldUserControls();
         }
      }

      private void DontShowAnyFieldUserControls()
      {
         // The chained assignment sets all three Visible properties to false and leaves the help
         // namespace untouched.
         this.baseReferenceFieldUserControl.Visible =
         this.referencesUserControl.Visible =
         this.mapUserControl.Visible = false;
      }

      /// <summary>
      /// Returns the same provider instance on every call; its HelpNamespace changes each time
      /// ActivateUserControl shows a panel.
      /// </summary>
      public HelpProvider GetHelpProvider()
      {
         return this.helpProvider1;
      }
   }
}
