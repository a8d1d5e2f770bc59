/*
 * Drives the site's account, token, licence and SOAP endpoints over HTTP and checks the status
 * codes and JSON fields that come back. Requests go through clients from Site.Client, which start
 * without a session, and from Fixtures.Admin, used as the signed-in admin; Fixtures.Get and
 * Fixtures.Post send the requests and parse the answers. All tests share one site and its user
 * store, so tests that add users or folders give them unique names or remove them in finally
 * blocks. The class has no xUnit collection attribute, so xUnit may run it in parallel with test
 * classes of other collections.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CydeTia.Tests
{
    // Accounts (first admin, login, users), tokens, licence info and upload.
    public class AccountTests
    {
        /// <summary>
        /// Blocks on the request with Result and returns only its status code; the body is not
        /// read.
        /// </summary>
        private static HttpStatusCode Status(HttpClient client, string path) => client.GetAsync(path).Result.StatusCode;

        /// <summary>
        /// Posts the user name and password as form fields to cydetia/tokens from a new client and
        /// reads the "token" field; the explicit string cast turns a missing or null field into
        /// null, which is what a refused login is checked against below.
        /// </summary>
        private static string Token(string user, string password) =>
            (string)Fixtures.Post(Site.Client(), "cydetia/tokens", ("username", user), ("password", password))["token"];

        [Fact]
        public void FirstAdminLogsInAndAdminRoutesNeedItsCookie()
        {
            using (var anonymous = Site.Client())
            using (var admin = Fixtures.Admin())
            {
                // Without a session cookie the admin-only user list answers 401, while the admin
                // client below gets the list.
                Assert.Equal(HttpStatusCode.Unauthorized, Status(anonymous, "Account/GetUsers"));
                var users = Fixtures.Get(admin, "Account/GetUsers");
                // Single throws unless exactly one user has the admin's name, so this also checks
                // that the name is not listed twice.
                Assert.Equal("Admin", (string)users["users"].Single(u => (string)u["UserName"] == Fixtures.AdminUser)["Role"]);
                Assert.True((bool)Fixtures.Get(admin, "Account/CheckLogin")["isAuthenticated"]);
                // Even an anonymous caller learns that an account exists: needCreateNewUser is
                // false.
                Assert.False((bool)Fixtures.Get(anonymous, "Account/CheckLogin")["needCreateNewUser"]);

                // Only the first admin is created.
                var second = Fixtures.Post(anonymous, "Account/CreateLogin", ("UserName", "another"), ("Password", "another1"));
                Assert.True((bool)second["failure"]);

                Assert.Equal("Logout success.", Fixtures.Post(admin, "Account/Logout").Value<string>("value"));
                // After Logout the same client gets 401 again, which shows it was the session
                // cookie that opened the admin route.
                Assert.Equal(HttpStatusCode.Unauthorized, Status(admin, "Account/GetUsers"));
            }
        }

        [Fact]
        public void WrongPasswordOrUnknownUserIsRefused()
        {
            using (var client = Site.Client())
            {
                // The returned client is not used and is disposed at once; the logins below rely
                // on the account Fixtures.AdminUser.
                Fixtures.Admin().Dispose();
                var wrong = Fixtures.Post(client, "Account/Login", ("UserName", Fixtures.AdminUser), ("Password", "not-the-password"));
                Assert.True((bool)wrong["failure"]);
                // Only the unknown user name is pinned to a message; for the known user with a
                // wrong password just the failure flag is checked.
                Assert.Equal("User name does not exist.", (string)Fixtures.Post(client, "Account/Login", ("UserName", "nobody"), ("Password", "x"))["message"]);
                // The token endpoint refuses the same wrong password by giving no token, which
                // Token reads as null.
                Assert.Null(Token(Fixtures.AdminUser, "not-the-password"));
            }
        }

        [Fact]
        public void AdminAddsAndDeletesUsersAndAnEditorIsNoAdmin()
        {
            // A fresh name per run, e.g. "editor" plus the first 8 hex digits of a new Guid such
            // as "editor3f2a9c01", so a user left by an aborted run or a parallel test cannot
            // clash.
            string name = "editor" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The editor client keeps cookies in its own container, so the Login cookie below goes
            // with its later calls and never mixes with the admin's session.
            using (var admin = Fixtures.Admin())
            using (var editor = Site.Client(new HttpClientHandler { CookieContainer = new CookieContainer() }))
            {
                var added = Fixtures.Post(admin, "Account/PostUser", ("UserName", name), ("Password", "editor-pass1"), ("Role", "EditFeatures"))["user"];
                Assert.Contains(Fixtures.Get(admin, "Account/GetUsers")["users"], u => (string)u["UserName"] == name);

                // Login answers with the user's role; EditFeatures is not Admin, so the admin
                // route below still answers 401 with the editor's cookie.
                Assert.Equal("EditFeatures", (string)Fixtures.Post(editor, "Account/Login", ("UserName", name), ("Password", "editor-pass1"))["role"]);
                Assert.Equal(HttpStatusCode.Unauthorized, Status(editor, "Account/GetUsers"));

                // The user is deleted by the Id returned from PostUser.
                Assert.False((bool)Fixtures.Post(admin, "Account/DeleteUser/" + (string)added["Id"])["failure"]);
                Assert.DoesNotContain(Fixtures.Get(admin, "Account/GetUsers")["users"], u => (string)u["UserName"] == name);

                // The signed-in admin cannot delete itself.
                string adminId = (string)Fixtures.Get(admin, "Account/GetUsers")["users"].Single(u => (string)u["UserName"] == Fixtures.AdminUser)["Id"];
                Assert.True((bool)Fixtures.Post(admin, "Account/DeleteUser/" + adminId)["failure"]);
            }
        }

        [Fact]
        public void TokensFromTheTokenEndpointAreAcceptedAsBearerOrTokenField()
        {
            Fixtures.Admin().Dispose();
            // A token issued for the admin's own name and password.
            string token = Token(Fixtures.AdminUser, Fixtures.AdminPassword);
            using (var client = Site.Client())
            {
                // The token is accepted as a query-string field.
                Assert.Equal(HttpStatusCode.OK, Status(client, "Account/GetUsers?token=" + token));
                // Dropping its first character, e.g. "abc..." becoming "bc...", makes it an
                // unknown token and the route answers 401.
                Assert.Equal(HttpStatusCode.Unauthorized, Status(client, "Account/GetUsers?token=" + token.Substring(1)));
                // The same token as a Bearer Authorization header opens the route too, with no
                // session cookie on this client.
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
                Assert.Equal(HttpStatusCode.OK, Status(client, "Account/GetUsers"));
            }
        }

        [Fact]
        public void AUsersTokenOpensThePrivateServicesGrantedToTheUserOnly()
        {
            string name = "reader" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (var admin = Fixtures.Admin())
            using (var client = Site.Client())
            {
                // A Private folder left by a run that stopped before its finally block is deleted
                // first, so the folder created next starts with no services.
                var leftover = Fixtures.Get(admin, "Admin/GetMetadataTree")["MetadataTree"].FirstOrDefault(f => (string)f["Name"] == "Private");
                if (leftover != null)
                    Fixtures.Post(admin, "Admin/DeleteMetadata", ("id", (string)leftover["Id"]), ("type", "Folder"));
                string folderId = (string)Fixtures.Post(admin, "Admin/PostFolder", ("Name", "Private"))["Folder"]["Id"];
                string connectionId = (string)Fixtures.Samples.DefaultConnection["Id"];
                // Adds a MapServer service to the Private folder on the samples' default
                // connection, closed to anonymous callers, and returns its Id as text.
                string Service(string service) => (string)Fixtures.Post(admin, "Admin/PostService", ("Name", service), ("FolderId", folderId),
                    ("ConnectionId", connectionId), ("ServiceType", "MapServer"), ("IsAllowAnonymous", "false"))["ServiceConfig"]["Id"];
                string granted = Service("Granted");
                Service("Other");
                // Services[0] posts a one-element list, so the new user is granted only the
                // Granted service and not Other.
                var user = Fixtures.Post(admin, "Account/PostUser", ("UserName", name), ("Password", "reader-pass1"), ("Role", "EditFeatures"), ("Services[0]", granted))["user"];
                // The finally block removes the user and the folder even when an assertion fails,
                // so the next run finds neither.
                try
                {
                    string token = Token(name, "reader-pass1");
                    // The user's token opens the granted service.
                    Assert.Equal(HttpStatusCode.OK, Status(client, "cydetia/rest/services/Private/Granted/MapServer?f=json&token=" + token));
                    // The token does not open the other service of the same folder, and without
                    // any token the granted service is closed as well.
                    Assert.Equal(HttpStatusCode.Unauthorized, Status(client, "cydetia/rest/services/Private/Other/MapServer?f=json&token=" + token));
                    Assert.Equal(HttpStatusCode.Unauthorized, Status(client, "cydetia/rest/services/Private/Granted/MapServer?f=json"));
                }
                finally
                {
                    Fixtures.Post(admin, "Account/DeleteUser/" + (string)user["Id"]);
                    Fixtures.Post(admin, "Admin/DeleteMetadata", ("id", folderId), ("type", "Folder"));
                }
            }
        }

        [Fact]
        public void AdminGeneratesApiAccessTokenForAClient()
        {
            using (var admin = Fixtures.Admin())
            using (var client = Site.Client())
            {
                // Client "silicon" of ClientDefaults (client-credentials grant).
                const string clientId = "silicon", secret = "F621F470-9731-4A25-80EF-67A6F7C5F4B8";
                // The client id and secret go as form fields; the answer carries the token in
                // AccessToken.
                string token = (string)Fixtures.Post(admin, "Admin/GenerateAPIAccessToken", ("clientId", clientId), ("clientSecret", secret))["AccessToken"];
                // The generated token signs in a fresh client when passed as the token field.
                Assert.True((bool)Fixtures.Get(client, "Account/CheckLogin?token=" + token)["isAuthenticated"]);
                // A wrong secret yields a null AccessToken in a normal answer, not an HTTP error.
                Assert.Null((string)Fixtures.Post(admin, "Admin/GenerateAPIAccessToken", ("clientId", clientId), ("clientSecret", "wrong"))["AccessToken"]);
                // The resource-owner client may not use the client-credentials grant.
                Assert.Null((string)Fixtures.Post(admin, "Admin/GenerateAPIAccessToken", ("clientId", "carbon"), ("clientSecret", "21B5F798-BE55-42BC-8AA8-0025B903DC3B"))["AccessToken"]);
                // Without the admin session the generating endpoint itself answers 401.
                Assert.Equal(HttpStatusCode.Unauthorized, client.PostAsync("Admin/GenerateAPIAccessToken", null).Result.StatusCode);
            }
        }

        [Fact]
        public void SoapEndpointListsFoldersAndServiceDescriptions()
        {
            // The variable is not used below; the SOAP answers are checked for the published
            // sample folder and service.
            var samples = Fixtures.Samples;
            using (var client = Site.Client())
            {
                // Wraps a body in a SOAP 1.1 envelope, posts it as UTF-8 text/xml to
                // cydetia/services and returns the answer text whatever its status, so faults are
                // checked as text too.
                string Soap(string body) => client.PostAsync("cydetia/services", new StringContent(
                    "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" + body + "</soap:Body></soap:Envelope>",
                    System.Text.Encoding.UTF8, "text/xml")).Result.Content.ReadAsStringAsync().Result;

                Assert.Contains("<ns:string>Samples/Samples/Samples</ns:string>", Soap("<GetServices/>"));
                Assert.Contains("<ns:NAME>Samples/Cities/MapServer</ns:NAME>", Soap("<GetServiceDescriptions><FolderName>Samples</FolderName></GetServiceDescriptions>"));
                // GetServerInfo gives back text containing Bad Request rather than a result.
                Assert.Contains("Bad Request", Soap("<GetServerInfo/>"));
                // XDocument.Parse throws on malformed XML, so these two lines fail the test if a
                // normal answer or the fault text is not well-formed.
                System.Xml.Linq.XDocument.Parse(Soap("<GetServices/>"));      // well-formed: the ns prefix is declared
                System.Xml.Linq.XDocument.Parse(Soap("<GetServerInfo/>"));
            }
        }

        [Fact]
        public void LicenceIsBasicAndAnUploadedLicenceIsRefused()
        {
            using (var admin = Fixtures.Admin())
            using (var anonymous = Site.Client())
            {
                // The licence info is readable without signing in.
                var info = Fixtures.Get(anonymous, "License/GetLicenseInfo")["LicenseInfo"];
                Assert.Equal(0, (int)info["VersionType"]); // Basic
                // The hardware id is four groups of four upper-case hex digits, e.g.
                // "0A1B-22C3-D4E5-F607".
                Assert.Matches("^[0-9A-F]{4}(-[0-9A-F]{4}){3}$", (string)info["HardwareId"]);

                // A three-byte body in a part named file with the file name Tests.rlf.
                var file = new MultipartFormDataContent { { new ByteArrayContent(new byte[] { 1, 2, 3 }), "file", "Tests.rlf" } };
                var uploaded = JObject.Parse(admin.PostAsync("Admin/UploadLicense", file).Result.Content.ReadAsStringAsync().Result);
                // The upload's answer and a later anonymous read both still show Basic (0), so the
                // upload changed nothing.
                Assert.Equal(0, (int)uploaded["LicenseInfo"]["VersionType"]);
                Assert.Equal(0, (int)Fixtures.Get(anonymous, "License/GetLicenseInfo")["LicenseInfo"]["VersionType"]);

                // A post with no file is flagged IsError, and an anonymous post is refused with
                // 401.
                Assert.True((bool)Fixtures.Post(admin, "Admin/UploadLicense")["IsError"]);
                Assert.Equal(HttpStatusCode.Unauthorized, anonymous.PostAsync("Admin/UploadLicense", null).Result.StatusCode);
            }
        }
    }
}
