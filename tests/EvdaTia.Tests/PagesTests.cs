/*
 * Exercises the site's pages and handlers over HTTP against the one server that the "server"
 * collection fixture starts, building each address with the fixture's Url and calling its Soap
 * helper for the web service. Tests that need update packages write them straight into the site's
 * res/public/packages folder and remove them in a finally block, so later tests see the folder as
 * before. The import tests first fetch ImportPackage.aspx to lift its __VIEWSTATE value, because
 * the upload is a form postback carrying that state, the button's name and the package file. The
 * last test fetches every third-party script and stylesheet the pages link to, plus the images
 * each stylesheet names.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text.RegularExpressions;
using DG.Utils.Net.JalviVio;
using Xunit;

namespace EvdaTia.Tests
{
    /// <summary>The site's pages and handlers in the running server.</summary>
    [Collection("server")]
    public class PagesTests
    {
        /// <summary>
        /// The fixture xUnit passes in for the "server" collection; all tests in the collection
        /// share the same running server and site folder.
        /// </summary>
        private readonly ServerFixture _srv;
        public PagesTests(ServerFixture srv) { _srv = srv; }

        [Fact]
        public void StatusPageAndTheStringsHandlerAnswer()
        {
            var http = new HttpClient();
            // The status page is expected to print this process's machine name after "Machine
            // Name: ".
            Assert.Contains("Machine Name: " + System.Environment.MachineName, http.GetStringAsync(_srv.Url("Default.aspx")).Result);
            // An unknown string falls back to its key.
            Assert.Contains("NoSuchText", http.GetStringAsync(_srv.Url("SvcPage.ashx?async=localize&act=string&parent=frmX&key=NoSuchText")).Result);
        }

        [Fact]
        public void AnUpdatePackageIsListedLocatedAndDownloaded()
        {
            // A random six-hex-character part keeps the folder unique for each run, e.g.
            // "t3fa91c_pkg", so it cannot collide with a leftover or an existing package.
            string sDir = Path.Combine(_srv.SiteDir, "res", "public", "packages", "t" + Guid.NewGuid().ToString("N").Substring(0, 6) + "_pkg");
            Directory.CreateDirectory(sDir);
            // The lookups below ask for release "12.1_7", which matches this manifest's
            // targetversion 12.1 and releasetagnumber 7, and for product EA, which the for element
            // ties to setup.exe with args /q.
            File.WriteAllText(Path.Combine(sDir, "install.manifest"),
                "<install targetversion='12.1' releasetagnumber='7'><description value='Test update'/><for value='EA'><installer file='setup.exe' args='/q'/></for></install>");
            File.WriteAllText(Path.Combine(sDir, "setup.exe"), "installer bytes");
            // An empty reload file is written only after the package is complete and is removed in
            // finally; the lookups below depend on the server seeing the new folder.
            File.WriteAllText(Path.Combine(_srv.SiteDir, "res", "public", "packages", "reload"), "");
            try
            {
                var http = new HttpClient();
                // GetUpdateLocation takes its parameters as named elements, sRequestor and
                // ReleaseIdentifier, and its result text is wrapped in DGXMLMessage to read the
                // location and args values.
                var loc = new DGXMLMessage(_srv.Soap("GetUpdateLocation", "sRequestor", "EA", "ReleaseIdentifier", "12.1_7"));
                // The location is a site-relative path built from the package folder name, e.g.
                // /res/public/packages/t3fa91c_pkg/setup.exe.
                Assert.Equal("/res/public/packages/" + Path.GetFileName(sDir) + "/setup.exe", loc.GetValue("location"));
                Assert.Equal("/q", loc.GetValue("args"));

                // The list page's async load of control lstPackages returns JSON, which is checked
                // by substring for the release and product fields.
                string sList = http.GetStringAsync(_srv.Url("ImportedPackagesList.aspx?async=load&c=lstPackages")).Result;
                Assert.Contains("\"ReleaseNumber\":\"12.1_7\"", sList);
                Assert.Contains("\"AppliesTo\":\"EA\"", sList);

                // InstallFiles.ashx returns the installer for release id and requestor r, so the
                // body equals the text written to setup.exe.
                Assert.Equal("installer bytes", http.GetStringAsync(_srv.Url("InstallFiles.ashx?id=12.1_7&r=EA")).Result);
            }
            finally
            {
                // Runs even when an assertion fails, deleting the package folder recursively and
                // then the reload file.
                Directory.Delete(sDir, true);
                File.Delete(Path.Combine(_srv.SiteDir, "res", "public", "packages", "reload"));
            }
        }

        [Fact]
        public void AnImportedPackageWhoseSignatureCannotBeCheckedIsRefused()
        {
            var http = new HttpClient();
            // Fetched first so the postback below can send back the page's current __VIEWSTATE.
            string sPage = http.GetStringAsync(_srv.Url("ImportPackage.aspx")).Result;
            var ms = new MemoryStream();
            // The final true leaves the MemoryStream open after the archive is disposed; disposing
            // the archive writes its central directory, so ms.ToArray must come after this block.
            using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            {
                using (var w = new StreamWriter(zip.CreateEntry("install.manifest").Open()))
                    w.Write("<install targetversion='12.2' releasetagnumber='1'><description value='x'/></install>");
                // The signatures entry gives install.manifest a signature value the server cannot
                // verify, and the import is expected to fail on it.
                using (var w = new StreamWriter(zip.CreateEntry("install.signatures").Open()))
                    w.Write("<validation version='1'><content name='install.manifest' signature='AAAA'/></validation>");
            }
            var form = new MultipartFormDataContent();
            // The regex captures the value attribute of the hidden __VIEWSTATE input; if the page
            // has none, Groups[1].Value is the empty string.
            form.Add(new StringContent(Regex.Match(sPage, "id=\"__VIEWSTATE\" value=\"([^\"]*)\"").Groups[1].Value), "__VIEWSTATE");
            // Sending btnUpload with a value makes the postback count as a press of the upload
            // button.
            form.Add(new StringContent("OK"), "btnUpload");
            // The assertion below expects that no folder named after this upload, unsigned_pkg,
            // exists after the refusal.
            form.Add(new ByteArrayContent(ms.ToArray()), "upload", "unsigned.pkg");
            string sResult = http.PostAsync(_srv.Url("ImportPackage.aspx"), form).Result.Content.ReadAsStringAsync().Result;
            Assert.Contains("Package file may be invalid, unable to import.", sResult);
            Assert.False(Directory.Exists(Path.Combine(_srv.SiteDir, "res", "public", "packages", "unsigned_pkg")));
        }

        [Fact]
        public void ARefusedPackageLeavesTheEarlierImportOfTheSameNameAsItWas()
        {
            string sName = "t" + Guid.NewGuid().ToString("N").Substring(0, 6);
            string sDir = Path.Combine(_srv.SiteDir, "res", "public", "packages", sName + "_pkg");
            // Stands in for an earlier import of the same name: a sName_pkg folder holding its own
            // manifest for release 12.3_1.
            Directory.CreateDirectory(sDir);
            string sManifest = "<install targetversion='12.3' releasetagnumber='1'><description value='Earlier import'/></install>";
            File.WriteAllText(Path.Combine(sDir, "install.manifest"), sManifest);
            try
            {
                var http = new HttpClient();
                string sPage = http.GetStringAsync(_srv.Url("ImportPackage.aspx")).Result;
                var ms = new MemoryStream();
                // This upload has no install.signatures entry at all, and its releasetagnumber is
                // 2, so any overwrite of the earlier manifest would show.
                using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                using (var w = new StreamWriter(zip.CreateEntry("install.manifest").Open()))
                    w.Write("<install targetversion='12.3' releasetagnumber='2'><description value='x'/></install>");
                var form = new MultipartFormDataContent();
                form.Add(new StringContent(Regex.Match(sPage, "id=\"__VIEWSTATE\" value=\"([^\"]*)\"").Groups[1].Value), "__VIEWSTATE");
                form.Add(new StringContent("OK"), "btnUpload");
                // Named sName.pkg so that it targets the same sName_pkg folder as the earlier
                // import.
                form.Add(new ByteArrayContent(ms.ToArray()), "upload", sName + ".pkg");
                string sResult = http.PostAsync(_srv.Url("ImportPackage.aspx"), form).Result.Content.ReadAsStringAsync().Result;
                Assert.Contains("Package file may be invalid, unable to import.", sResult);
                // The refusal must leave the earlier manifest text unchanged.
                Assert.Equal(sManifest, File.ReadAllText(Path.Combine(sDir, "install.manifest")));
            }
            finally
            {
                // The Exists check avoids DirectoryNotFoundException if the folder is already
                // gone.
                if (Directory.Exists(sDir)) Directory.Delete(sDir, true);
            }
        }

        [Fact]
        public void EveryThirdPartyScriptAndStylesheetThePagesNameIsServed()
        {
            var http = new HttpClient();
            int iCount = 0;
            // The two pages scanned are the site's default page and the console's logon page.
            foreach (string sPage in new[] { "Default.aspx", "eagent/Login.aspx" })
                foreach (Match m in Regex.Matches(http.GetStringAsync(_srv.Url(sPage)).Result, "(?:src|href)='(/web/res/redist/[^'?]*)"))
                {
                    // The regex stops the captured path before any '?', so query strings are
                    // dropped; the root-relative path is joined to the loopback host and port.
                    string sUrl = "http://127.0.0.1:" + _srv.Port + m.Groups[1].Value;
                    HttpResponseMessage resp = http.GetAsync(sUrl).Result;
                    Assert.True(resp.IsSuccessStatusCode, sUrl + " " + resp.StatusCode);
                    // A .css link must come back as text/css; any other link must have a media
                    // type containing "javascript", e.g. application/javascript.
                    Assert.Contains(sUrl.EndsWith(".css") ? "text/css" : "javascript", resp.Content.Headers.ContentType.MediaType);
                    iCount++;
                    // Only stylesheets are searched for the images they name.
                    if (!sUrl.EndsWith(".css")) continue;
                    // the images the stylesheet names, beside it
                    foreach (Match img in Regex.Matches(resp.Content.ReadAsStringAsync().Result, @"url\(""?(images/[^)""]+)"))
                        Assert.Equal("image", http.GetAsync(sUrl.Substring(0, sUrl.LastIndexOf('/') + 1) + img.Groups[1].Value).Result.Content.Headers.ContentType.MediaType.Split('/')[0]);
                }
            // The exact count catches links added or dropped; a link on both pages is counted once
            // per page.
            Assert.Equal(15, iCount); // Default.aspx names 10, the console's logon 5
        }
    }
}
