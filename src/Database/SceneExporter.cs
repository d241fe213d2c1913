/*
 * Shows the objects of one scene in a checked list and, on Export, turns the checked ones into a
 * scenery BGL under the documents folder. The constructor keeps the scene and the finder and fills
 * the list with every object checked; buttonExport_Click later reads only the checked items and
 * groups them by title. For each group whose title matches a livery, it copies that livery's model
 * file into the config folder and reads an identifier from it. It then writes placement records
 * into a bglcomp XML file and copies the model's textures under new names, which it also writes
 * back into the model copy. Finally it unpacks the compiler and schema from embedded resources,
 * runs the compiler in the config folder, moves the resulting BGL into the export's scenery folder
 * and deletes the temporary files. The title panel and its label share three mouse handlers that
 * drag the borderless form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Imaging;
using System.Reflection;


namespace WhereAreMyAircraft.Database
{
    public partial class SceneExporter : Form
    {
        /// <summary>
        /// Scene whose scenery list fills clbObjects and whose title names every exported folder
        /// and file.
        /// </summary>
        private Scene myScene;
        /// <summary>
        /// Supplies liveryData, which is searched by title to find each object's model and texture
        /// folders.
        /// </summary>
        private SimObjectFinder soFinder;

        public SceneExporter(Scene toExport, SimObjectFinder soFinder )
        {
            InitializeComponent();
            this.buttonExport.FlatAppearance.BorderColor = ColorTranslator.FromHtml("#FF5A00");
            this.buttonExport.FlatAppearance.BorderSize = 1;
            this.buttonNo.FlatAppearance.BorderColor = ColorTranslator.FromHtml("#FF5A00");
            this.buttonNo.FlatAppearance.BorderSize = 1;

            // The form has no border, so pressing and dragging on the title panel or its caption
            // label moves the window; both controls share the same handlers and the same _Offset
            // state.
            pnlTop.MouseDown += new MouseEventHandler(MainDialog_MouseDown);
            pnlTop.MouseMove += new MouseEventHandler(MainDialog_MouseMove);
            pnlTop.MouseUp += new MouseEventHandler(MainDialog_MouseUp);

            lblTop.MouseDown += new MouseEventHandler(MainDialog_MouseDown);
            lblTop.MouseMove += new MouseEventHandler(MainDialog_MouseMove);
            lblTop.MouseUp += new MouseEventHandler(MainDialog_MouseUp);
            this.myScene = toExport;
            this.soFinder = soFinder;
            // Each ObjectPosition is added as the item itself, checked, so the export reads titles
            // and positions straight from CheckedItems; the list shows each item's ToString text.
            foreach (ObjectPosition op in myScene.scenery)
            {
                this.clbObjects.Items.Add(op, true);
            }
        }

        private void buttonExport_Click(object sender, EventArgs e)
        {
            // Running count of renamed textures across all models in this export, so the names
            // stay distinct: the first copied texture becomes wse_0, the next wse_1, even when
            // they come from different models.
            long tc = 0;

            DirectoryInfo configDir = new DirectoryInfo(Definitions.Instance.configPath);

            // directory structure
            // WhereAreMyAircraft
            //   Exported Scenery
            //      WSE_<scene title>
            //          scenery
            //          texture

            string wsePath = System.IO.Path.Combine(Definitions.Instance.wamaDocumentsPath, "Exported Scenery");
            wsePath = System.IO.Path.Combine(wsePath, "WSE_" + this.myScene.title);
            DirectoryInfo sceneryDestDir = new DirectoryInfo(System.IO.Path.Combine(wsePath, "scenery"));
            // Any earlier export with the same scene title is removed recursively before the
            // folders are made again, so the output holds only this run's files.
            if (sceneryDestDir.Exists) sceneryDestDir.Delete(true);
            sceneryDestDir.Create();
            DirectoryInfo textureDestDir = new DirectoryInfo(System.IO.Path.Combine(wsePath, "texture"));
            if (textureDestDir.Exists) textureDestDir.Delete(true);
            textureDestDir.Create();

            // The XML is written into the config folder because the compiler is later started
            // there with just this file name; false overwrites any file left from an earlier run.
            string tempxml = Path.Combine(configDir.FullName, "wse_" + this.myScene.title + ".xml");
            using (StreamWriter sw = new StreamWriter(tempxml, false, Encoding.UTF8))
            {
                sw.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\" ?>");
                sw.WriteLine("<FSData");
                sw.WriteLine("version = \"9.0\"");
                sw.WriteLine("xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance'");
                sw.WriteLine("xsi:noNamespaceSchemaLocation=\"bglcomp.xsd\" >");

                // group the checked objects by their title
                Dictionary<string, List< ObjectPosition>> mdlList = new Dictionary<string, List<ObjectPosition>>();
                // Only checked items are exported. Objects with the same title share one list, so
                // the model copy and the texture rename happen once per title.
                foreach (ObjectPosition op in this.clbObjects.CheckedItems)
                {
                    List<ObjectPosition> temp;
                    if (mdlList.TryGetValue(op.title, out temp))
                    {
                        temp.Add(op);
                    }
                    else
                    {
                        List<ObjectPosition> tempNew = new List<ObjectPosition>();
                        tempNew.Add(op);
                        mdlList.Add(op.title, tempNew);
                    }
                }

                // Each title is matched to the first livery whose title equals it exactly, with
                // case counted. Titles with no livery write nothing, so their objects are left out
                // of the XML.
                foreach (string sKey in mdlList.Keys)
                {
                    // find the model...
                    Livery l = null;
                    foreach (Livery ll in this.soFinder.liveryData)
                    {
                        if (ll.title.Equals(sKey))
                        {
                            l = ll;
                            break;
                        }
                    }
                    if (l != null)
                    {
                        // find the model file named in model.cfg

                        FileInfo mdl = null;
                        string modelCfg = Path.Combine(l.getModelDirectory(), "model.cfg");
                        // The last line beginning with normal, ignoring case and leading spaces,
                        // decides the model: the text after the first = with quotes removed, plus
                        // .mdl. For example normal="plane" gives plane.mdl in the model directory.
                        using (StreamReader rdr = new StreamReader(modelCfg, System.Text.Encoding.Default, true))
                        {
                            string cfgLine = null;
                            while ((cfgLine = rdr.ReadLine()) != null)
                            {
                                if (cfgLine.ToLower().Trim().StartsWith("normal"))
                                {
                                    string model = cfgLine.Substring(cfgLine.IndexOf("=") + 1).Replace("\"", "").Trim();
                                    mdl = new FileInfo(Path.Combine(l.getModelDirectory(), model + ".mdl"));
                                }
                            }

                        }

                        // Without an existing model file the title's objects are not written.
                        if ((mdl!=null)&&(mdl.Exists))
                        {
                            // read the GUID from a copy of the mdl file, parse the materials,
                            // copy across the ACTUAL texture filenames, as the ones in the .mdl are WAY wrong.
                            // index the textures in the model and then rename them with a common ID'ed namespace.

                            FileInfo modelLoc = new FileInfo(Path.Combine(Definitions.Instance.configPath, mdl.Name));
                            // Finds a free name for the copy in the config folder: if plane.mdl
                            // and 0_plane.mdl already exist, indx goes 0 then 1 and the copy
                            // becomes 1_plane.mdl.
                            int indx = 0;
                            while (modelLoc.Exists)
                                modelLoc = new FileInfo(Path.Combine(Definitions.Instance.configPath, (indx++).ToString() + "_" + mdl.Name));

                            // Works on a copy, so the texture records can be rewritten without
                            // touching the installed model.
                            mdl.CopyTo(modelLoc.FullName, true);
                            using (FileStream fs = new FileStream(modelLoc.FullName, FileMode.Open, FileAccess.ReadWrite))
                            {
                                byte[] tbuff = new byte[16];

                                // Reads the 16 bytes at offset 0x24 and formats them as a GUID,
                                // reversing bytes 0-3, 4-5 and 6-7 and keeping 8-15 in order, the
                                // same layout .NET's Guid uses for its byte array. Lowercased, it
                                // becomes the LibraryObject name of each placement.
                                fs.Seek(0x24, SeekOrigin.Begin);
                                int rb = fs.Read(tbuff, 0, 16);
                                string sGUID = "{";
                                sGUID += tbuff[3].ToString("X2");
                                sGUID += tbuff[2].ToString("X2");
                                sGUID += tbuff[1].ToString("X2");
                                sGUID += tbuff[0].ToString("X2");
                                sGUID += "-";
                                sGUID += tbuff[5].ToString("X2");
                                sGUID += tbuff[4].ToString("X2");
                                sGUID += "-";
                                sGUID += tbuff[7].ToString("X2");
                                sGUID += tbuff[6].ToString("X2");
                                sGUID += "-";
                                sGUID += tbuff[8].ToString("X2");
                                sGUID += tbuff[9].ToString("X2");
                                sGUID += "-";
                                sGUID += tbuff[10].ToString("X2");
                                sGUID += tbuff[11].ToString("X2");
                                sGUID += tbuff[12].ToString("X2");
                                sGUID += tbuff[13].ToString("X2");
                                sGUID += tbuff[14].ToString("X2");
                                sGUID += tbuff[15].ToString("X2");
                                sGUID += "}";

                                // write the models' sceneryObjects...
                                foreach (ObjectPosition op in mdlList[sKey])
                                {
                                    // Every placement gets a fresh random instance id.
                                    sw.Write("<SceneryObject instanceId=\"{" + Guid.NewGuid().ToString() + "}\" ");
                                    sw.Write("lat=\"" + makeLatLon( op.latitude) + "\" ");
                                    sw.Write("lon=\"" + makeLatLon( op.longitude) + "\" ");
                                    // The altitude is the livery's cgHeight times FeetInMeters,
                                    // written to two decimals in the app's number format and
                                    // flagged as above ground. The heading is held in radians and
                                    // written as whole degrees, so 1.5708 becomes 90.
                                    sw.Write("alt=\"" + (l.cgHeight * Definitions.FeetInMeters).ToString("F2",Definitions.Instance.numberFormat) + "\" ");
                                    sw.Write("pitch=\"0\" ");
                                    sw.Write("bank=\"0\" ");
                                    sw.Write("heading=\"" + Math.Round( GeoCalc.RadiansToDegrees(op.heading),0).ToString() + "\" ");
                                    sw.Write("altitudeIsAgl=\"TRUE\" ");
                                    sw.WriteLine("imageComplexity=\"VERY_SPARSE\">");
                                    sw.WriteLine("<LibraryObject name=\"" + sGUID.ToLower() + "\" scale=\"1.0\" />"); // GUID of converted model
                                    sw.WriteLine("</SceneryObject>");
                                }

                                // Only the file name is written; the compiler runs with the config
                                // folder, which holds the copy, as its working directory.
                                sw.WriteLine("<ModelData sourceFile=\"" + modelLoc.Name + "\" />");
                                List<string> textureNames = new List<string>();
                                tbuff = new byte[4];

                                // The search starts where the GUID read left off, at 0x24 + 16 =
                                // 0x34. Each miss steps back 3 bytes after a 4-byte read, so the
                                // window advances one byte at a time until it reads "TEXT" or
                                // reaches the end of the file.
                                fs.Read(tbuff, 0, 4);
                                while (!(tbuff[0] == 0x54) || !(tbuff[1] == 0x45) || !(tbuff[2] == 0x58) || !(tbuff[3] == 0x54)) // TEXT
                                {
                                    fs.Seek(-3, SeekOrigin.Current);
                                    if (fs.Read(tbuff, 0, 4) < 4) break;
                                }
                                // Skips the four bytes after the marker; the first 64-byte texture
                                // record starts at textureDataStart, which the rename pass returns
                                // to.
                                fs.Seek(4, SeekOrigin.Current);
                                long textureDataStart = fs.Position;

                                int ii = 0;
                                tbuff = new byte[64];
                                // Texture names are fixed 64-byte, null-padded records. The list
                                // ends at the first record that begins with "MATE", or at the end
                                // of the file.
                                fs.Read(tbuff, 0, 64);
                                while (!(tbuff[0] == 0x4D) || !(tbuff[1] == 0x41) || !(tbuff[2] == 0x54) || !(tbuff[3] == 0x45)) // MATE
                                {
                                    ii++;
                                    // Trim does not drop null characters, so the name is cut at
                                    // the first null padding byte.
                                    String texture = Encoding.Default.GetString(tbuff).Trim();
                                    texture = texture.Substring(0, texture.IndexOf('\0'));
                                    textureNames.Add(texture);
                                    if (fs.Read(tbuff, 0, 64) < 64) break;
                                }

                                // go through all the textures in the texture directory and see if there are textures for this model
                                // to copy across - get the list of textures we should copy across based on existence
                                List<string> toCopy = new List<string>();
                                // Only textures found in the livery's texture directory are copied
                                // into the export's texture folder, under their original name;
                                // missing ones are skipped.
                                foreach (string s in textureNames)
                                {
                                    String pathToOriginal = Path.Combine(l.getTextureDirectory(), s);
                                    if (File.Exists(pathToOriginal))
                                    {
                                        toCopy.Add(s);
                                        string destFileName = Path.Combine(textureDestDir.FullName, s); // destination file name.
                                        File.Copy(pathToOriginal, destFileName);
                                    }
                                }

                                // now we change the mdl texture name list to our new namespace...
                                fs.Seek(textureDataStart, SeekOrigin.Begin);

                                // Walks the records again from textureDataStart in the same order
                                // as textureNames, so each name lines up with its own 64-byte
                                // record.
                                foreach (string s in textureNames)
                                {
                                    // A copied texture is renamed on disk to wse_ plus the counter
                                    // plus its original extension, and its record is overwritten
                                    // with that name. The 64 bytes are first zeroed, then the name
                                    // is written over their start, and the rest is skipped so the
                                    // position ends at the next record. For example wse_3.dds
                                    // fills 9 bytes and the seek moves 55 more.
                                    if (toCopy.Contains(s))
                                    {
                                        FileInfo fi = new FileInfo(Path.Combine(textureDestDir.FullName, s));
                                        String tName = "wse_" + (tc++).ToString() + fi.Extension;
                                        String tPath = Path.Combine(textureDestDir.FullName, tName); 
                                        fi.MoveTo(tPath);
                                        tbuff = new byte[64];
                                        fs.Write(tbuff, 0, 64);
                                        fs.Seek(-64, SeekOrigin.Current);
                                        tbuff = Encoding.Default.GetBytes(tName);
                                        fs.Write(tbuff, 0, tbuff.Length);
                                        fs.Seek(64 - tbuff.Length, SeekOrigin.Current);
                                    }
                                    else
                                    {
                                        // A texture that was not copied keeps its record.
                                        fs.Seek(64, SeekOrigin.Current);
                                    }
                                }
                            }
                        }
                    }
                }

                // Closes the root element after every group, including groups that wrote nothing.
                sw.WriteLine("</FSData>");
            }

            // create the scenery BGL...
            // save the bglcomp and bglcomp.xsd files to the config folder...
            string bglcomp = Path.Combine(configDir.FullName, "BglComp.exe");
            // The compiler and its schema come from embedded resources and are written into the
            // config folder in 64 KB chunks, overwriting earlier copies, so the schema named in
            // the XML header sits beside the XML.
            using (BinaryReader br = new BinaryReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("WhereAreMyAircraft.Resources.BglComp.exe")))
            {
                using (BinaryWriter bw = new BinaryWriter(new FileStream(bglcomp, FileMode.Create)))
                {
                    byte[] buff = new byte[65536];
                    int rd = br.Read(buff, 0, buff.Length);
                    while (rd > 0)
                    {
                        bw.Write(buff, 0, rd);
                        rd = br.Read(buff, 0, buff.Length);
                    }
                }
            }
            string xsdfile = Path.Combine(configDir.FullName, "bglcomp.xsd");
            using (BinaryReader br = new BinaryReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("WhereAreMyAircraft.Resources.bglcomp.xsd")))
            {
                using (BinaryWriter bw = new BinaryWriter(new FileStream(xsdfile, FileMode.Create)))
                {
                    byte[] buff = new byte[65536];
                    int rd = br.Read(buff, 0, buff.Length);
                    while (rd > 0)
                    {
                        bw.Write(buff, 0, rd);
                        rd = br.Read(buff, 0, buff.Length);
                    }
                }
            }
           
            // The compiler runs in the config folder on the XML file; quotes in the title are
            // removed only from this argument. WaitForExit blocks the dialog until the compiler
            // ends.
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            p.StartInfo.FileName = "bglComp.exe";
            p.StartInfo.WorkingDirectory = Definitions.Instance.configPath;
            p.StartInfo.Arguments = "\"wse_" + this.myScene.title.Replace("\"", "") + ".xml\"";
            p.Start();
            p.WaitForExit();

            // The BGL is looked for under the XML's base name in the config folder; if it is not
            // there, nothing is moved and the scenery folder stays empty.
            string bglName = Path.Combine(configDir.FullName, "wse_" + this.myScene.title + ".bgl");
            if (File.Exists(bglName))
            {
                File.Move(bglName, Path.Combine(sceneryDestDir.FullName, "wse_" + this.myScene.title + ".bgl"));
            }
            // remove the temporary xml/mdl/xsd/exe files from the config directory...
            try
            {
                // Failures here are swallowed by the empty catch, and the first failure stops the
                // remaining deletes. Every .mdl in the config folder is deleted, not only the
                // copies made by this export.
                File.Delete(tempxml);
                File.Delete(bglcomp);
                File.Delete(xsdfile);
                foreach (FileInfo fi in configDir.GetFiles("*.mdl"))
                    fi.Delete();

            }
            catch { }


            // Opens the export folder through the shell, then closes the dialog.
            System.Diagnostics.Process.Start(wsePath);
            Close();
        }

        /// <summary>
        /// Turns decimal degrees into whole degrees and decimal minutes for the XML: 47.5 gives d =
        /// 47 and m = 0.5 × 60 = 30, written as "47 30.000000".
        /// </summary>
        private String makeLatLon(Double angle)
        {
            Double d = Math.Truncate(angle);
            Double m = (angle - d) * 60;
            return Math.Round( d,0).ToString() + " " + m.ToString("F6",Definitions.Instance.numberFormat);
        }

        /// <summary>
        /// Closes without writing anything.
        /// </summary>
        private void buttonNo_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Dialog Move Functions

        /// <summary>
        /// _Offset is the press point in the coordinates of the control that was pressed; _Moving
        /// is true only between mouse down and mouse up.
        /// </summary>
        private Point _Offset;
        private bool _Moving = false;

        private void MainDialog_MouseDown(object sender, MouseEventArgs e)
        {
            _Moving = true;
            _Offset = new System.Drawing.Point(e.X, e.Y);
        }

        /// <summary>
        /// Moves the form by the distance the pointer has travelled from the press point inside the
        /// control; because the control moves with the form, the pointer keeps the same spot on the
        /// control.
        /// </summary>
        private void MainDialog_MouseMove(object sender, MouseEventArgs e)
        {
            if (_Moving)
            {
                Point newlocation = this.Location;
                newlocation.X += e.X - _Offset.X;
                newlocation.Y += e.Y - _Offset.Y;
                this.Location = newlocation;
            }

        }

        private void MainDialog_MouseUp(object sender, MouseEventArgs e)
        {
            if (_Moving)
            {
                _Moving = false;
            }
        }

        #endregion
  }
}
