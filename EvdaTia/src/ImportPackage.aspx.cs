/*
 * Takes an uploaded package archive, checks it and installs it under the service's packages
 * folder. The click handler saves the upload to the working directory and requires an install
 * manifest. It then checks that every entry stays inside the target folder, extracts to a scratch
 * folder beside the upload and asks the service to load the package from there. Only when that
 * load returns is the archive extracted again into the packages folder, and the browser then goes
 * to the imported packages list. IsInsideFolder guards every path built from the upload's name or
 * its entries, and any failure is shown through DisplayError.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DG.DB;
using DG.Data.Core;
using DG.Environment;
using DG.EA.Environment;
using System.IO;
using DG.Resources;
using DG;
using Ionic.Zip;
using DG.Exceptions;
using DG.Utils.Net.JalviVio;


namespace EvdaTia
{
    public partial class ImportPackage : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Localize();
        }

        private void Localize()
        {
            this.Title = Strings.StringGet(ME_NAME, "ImportPackage");
            this.lblInfo.Text = Strings.MessageStringGet(ME_NAME, "SelectThePackageFileByClickingTheBrowseButton");

            this.btnUpload.Text = Strings.StringGet(ME_NAME, "Ok", Ops.ucFirstCharacter);
            this.btnCancel.Text = Strings.StringGet(ME_NAME, "Cancel", Ops.ucFirstCharacter);
        }

        protected void btnUpload_Click(object sender, EventArgs e)
        {
            try
            {
                if (upload.HasFile)
                {
                    // GetFileName drops any directory part the browser sent, so only the bare name
                    // is joined to the working directory.
                    String fileName = System.IO.Path.GetFileName(upload.FileName);

                    //Read to a temporary location
                    String extractTemp = System.IO.Path.Combine(Tools.WORKINGDIR, fileName);
                    // The joined path is resolved and must still lie under the working directory;
                    // a name that escapes it stops the import before anything is written.
                    if (!IsInsideFolder(Tools.WORKINGDIR, extractTemp))
                        throw new ApplicationException("Invalid package file name.");

                    // A leftover file of the same name from an earlier upload is removed before
                    // SaveAs writes the new one.
                    if (File.Exists(extractTemp))
                        File.Delete(extractTemp);

                    upload.SaveAs(extractTemp);

                    if (File.Exists(extractTemp))
                    {
                        // The target folder name is the file name with ".pkg" replaced by "_pkg",
                        // e.g. "tools.pkg" becomes "tools_pkg" under the packages folder.
                        String extractPath = System.IO.Path.Combine(DGService.PackagesPDir, fileName.Replace(".pkg", "_pkg"));
                        try
                        {
                            if (!IsInsideFolder(DGService.PackagesPDir, extractPath))
                                throw new ApplicationException("Invalid package file name.");
                            // The package is unpacked and loaded beside the upload first, so one that
                            // fails leaves an earlier import of the same name as it was.
                            String checkPath = extractTemp + "_check";
                            //1) Unzip
                            //2) Load Package
                            //3) Delete from temp dir
                            using (ZipFile zip = new ZipFile(extractTemp))
                            {
                                //make sure it at least has the install manifest
                                if (!zip.ContainsEntry("install.manifest"))
                                    throw new ApplicationException("Invalid package file:  install manifest not found.");

                                // Each entry name is resolved against the final target folder
                                // rather than the scratch folder, because that is where the second
                                // extraction writes; one entry outside it rejects the whole
                                // archive.
                                foreach (ZipEntry entry in zip.Entries)
                                {
                                    if (!IsInsideFolder(extractPath, System.IO.Path.Combine(extractPath, entry.FileName)))
                                        throw new ApplicationException("Invalid package file:  entry path is outside the package folder.");
                                }

                                zip.ExtractAll(checkPath, ExtractExistingFileAction.OverwriteSilently);
                            }

                            //2
                            try
                            {
                                // If loading fails the error is rethrown and nothing of the package
                                // reaches the packages folder.
                                DGService.PackageLoad(checkPath, true);
                            }
                            finally
                            {
                                //the unpacked copy is removed whether the package loaded or not
                                if (Directory.Exists(checkPath))
                                    Directory.Delete(checkPath, true);
                            }

                            // The archive is reopened and extracted into the real target only
                            // after PackageLoad has returned, overwriting files of the same names
                            // from an earlier import.
                            using (ZipFile zip = new ZipFile(extractTemp))
                                zip.ExtractAll(extractPath, ExtractExistingFileAction.OverwriteSilently);
                        }
                        catch (Exception ex)
                        {
                            // Every failure in this block, including the path checks and a failed
                            // load, reaches the user as this one message with the cause attached,
                            // by way of the outer catch.
                            throw new InformationalException("Package file may be invalid, unable to import.", ex);
                        }
                        finally
                        {
                            //3
                            File.Delete(extractTemp);
                        }
                        // Reached only when nothing above threw; the bare file name is passed to
                        // the list page as its sel query value.
                        this.Navigate("ImportedPackagesList.aspx?sel=" + fileName);
                    }
                }
                else
                {
                    this.MessageBox("Please select a file...");
                }
            }
            catch (Exception exc)
            {
                DisplayError(exc);
            }
        }

        /// <summary>
        /// Resolves both paths with GetFullPath and tests for a case-insensitive prefix, so ".."
        /// segments are collapsed before the comparison.
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string path)
        {
            // A null or empty base stands for the current directory.
            string root = System.IO.Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            // The trailing separator stops a sibling such as "work2\x" from matching a root of
            // "work".
            if (!root.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                root += System.IO.Path.DirectorySeparatorChar;
            return System.IO.Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }
}
