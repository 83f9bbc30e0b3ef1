/*
 * Maps reverse-engineering tree nodes and fields to indices in one shared 16x16 image list built
 * from an embedded bitmap strip. GetImage returns those indices, so its numbers must match the
 * order of the images in the strip.
 */
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using com.valvirel.core.jdo.tools.workbench.classgeneration.codegen;
using com.valvirel.core.jdo.tools.workbench.classgeneration.tree;

namespace OpenAccess.Sdk.Addin.UserControls.Voa.Reverse
{
	/// A Helper for visualizing GenFields using Icons.
	class Icons
    {
		private static System.Windows.Forms.ImageList imgList;
		internal static System.Windows.Forms.ImageList ImageList
		{
			get
            {
				// Built once, on first access. AddStrip cuts the bitmap into 16-pixel-wide images.
				// GetImage returns indices up to 11, so the strip must hold at least twelve
				// images, which is 192 pixels wide.
				if (imgList == null)
				{
					imgList = new System.Windows.Forms.ImageList();
					imgList.ImageSize = new System.Drawing.Size(16,16);
					
					Stream imgStream = typeof(Icons).Assembly.GetManifestResourceStream("OpenAccess.Sdk.Addin.UserControls.Voa.Reverse.ReverseIcons.bmp");
					Bitmap bmp = new System.Drawing.Bitmap(imgStream);

					imgList.Images.AddStrip(bmp);

				}
				
				return imgList;
			}
		}
		
		/// Returns the image index for a GenField
		internal static int GetImage(object node)
		{
			if (node is TreeLevel2)
			{
				TreeLevel2 tlevel2 = (TreeLevel2)node;
				
				// A locked table node always gets index 11, whatever its action, because this
				// check comes first.
				if (tlevel2.isLocked())
					return 11;
				
				if (tlevel2.getAction() == GenField.ACTION_REFERENCE)
				{
					if (tlevel2.getGenField() != null && tlevel2.getGenField().isCreateMany2Many())
						return 4;
					
					return 3;
				}
				
				if (tlevel2.getAction() == 3)
					return 5;
				
				if (tlevel2.getAction() == 1)
					return 0;
				
				return 10;
			}
			
			if (node is GenField)
			{
				GenField field = (GenField)node;

				if (field.getAction() == GenField.ACTION_REFERENCE)
					return 1;
				
				if (field.getAction() == GenField.ACTION_MAP)
					return 5;
				
				if (field.getAction() == GenField.ACTION_LINK_TABLE)
				{
					if (field.isCreateMany2Many())
						return 4;
					
					return 3;
				}
				
				if (field.getAction() == 3)
					return 2;
				
				// The action checks run before the primary-key and version flags. A reference,
				// map, link-table or action-3 field therefore never gets index 7 or 8.
				if (field.isPk())
					return 7;
				
				if (field.isVersion())
					return 8;
				
				return 6;
			}
			
			// Nodes that are neither table-level nodes nor fields get index 9.
			return 9;
		}
    }
}
