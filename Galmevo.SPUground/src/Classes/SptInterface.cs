/*
 * Writes blast holes to an XML exchange file and reads such a file back into a blast. Export
 * converts the holes into a Spu2SptOwner and writes it as the document root. Import reads an owner
 * from the file, lets it create or move holes inside one undo transaction, then invalidates and
 * redraws the blast.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Calnoza.Utils;
using Calnoza.Utils.IO;
using DevExpress.XtraEditors;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Properties;
using Galmevo.RMLibrary;

namespace Galmevo.SPUground.Classes
{
    public class SptInterface
    {
        public static string SPU2SPT_EXTENSION = "u2t";
        public static string SPU2SPT_EXTENSION_FILTER = "*.u2t";

        // Export holes to Spu2Spt
        public static void ExportSPUHoles(string filename, IEnumerable<SPUGHole> holes)
        {
            var owner = Spu2SptOwner.FromSpugHoles(holes);
            using (XmlExtendedWriter w = new XmlExtendedWriter(filename,Encoding.UTF8))
            {
                w.WriteRoot(owner);
                w.Flush();
            }
        }
        /// <summary>
        /// The reader and stream are closed before the undo transaction begins. All edits fall
        /// inside one transaction, so a single undo reverts the whole import.
        /// </summary>
        public static void ImportSPTHoles(string filename, SPUGBlast blast)
        {
            using (FileStream fs = new FileStream(filename,FileMode.Open,FileAccess.Read))
            {
                XmlExtendedReader r = new XmlExtendedReader(fs);
                // CheckAssemblyForLoad is passed as a filter that decides which loaded assemblies
                // the reader may take serializable classes from.
                r.AddDefaultClasses(CheckAssemblyForLoad);

                Spu2SptOwner owner = new Spu2SptOwner();
                r.ReadRoot(owner);
                r.Close();
                fs.Close();

                blast.UndoManager.BeginTransaction(Properties.strResources.stImportSptHoles);
                owner.ProcessImport(blast);                
                blast.UndoManager.CommitTransaction();
            }

            // Runs after the using block, once the file is closed. Invalidation is full because
            // the import can add holes, move holes and change ring membership.
            blast.Invalidate(SPInvalidationSet.INVLD_ALL);
            blast.RefreshViews();
        }
        /// <summary>
        /// Takes the simple assembly name, the text before the first comma of FullName, and
        /// lowercases it. The assembly is accepted if that name contains one of three fragments or
        /// equals one of four exact names.
        /// </summary>
        public static Boolean CheckAssemblyForLoad(Assembly asm)
        {
            String[] splt = asm.FullName.Split(',');
            String name = splt[0].ToLower();
            return name.Contains("shotplus") || name.Contains("calnoza") || name.Contains("galmevo") || name == "rmlibrary" || name == "evlibrary" || name == "commondesign" || name == "spuground";
        }
    }
}
