/*
 * Wraps the app's server endpoints as static async calls: each builds a URL from BaseUrl plus a
 * fixed path, sends typed arguments as a form-urlencoded body (or as a multipart body for the
 * image uploads), and turns the JSON reply into a response object, a list or a bare status code.
 * The list calls decode in two steps. First they read a NormalResponse envelope, then they parse
 * its data string into the target list. Only GetUser and GetCoachUser touch the MonkeyCache
 * Barrel, keyed by request URL, so initCache has to run before them and invalidateCache throws
 * away every stored reply. Failures inside each try are turned into a status 0 object, an empty
 * list, 0 or false rather than thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using MonkeyCache.SQLite;
using Newtonsoft.Json;
using Plugin.Connectivity;

namespace Alterex
{
	/// <summary>
	/// Static and stateless apart from the public fields below, which every call reads at call
	/// time, so reassigning BaseUrl redirects all later requests at once. Every request takes its
	/// client from HttpClientSingleton.GetInstance.
	/// </summary>
	public static class API
	{
        /// <summary>
        /// A literal of its own: BaseUrl is not built from it, so changing HOST leaves every
        /// request path here untouched.
        /// </summary>
        public static string HOST = "https://server.example";

        /// <summary>
        /// Endpoint paths are joined to this by plain string concatenation, so it must keep its
        /// trailing slash; without it "api" and "login/signup" would run together into one path
        /// segment.
        /// </summary>
        public static string BaseUrl = "https://server.example/api/";

        /// <summary>
        /// Lifetime given to entries stored by GetUser and GetCoachUser. A reply cached now counts
        /// as fresh for two hours unless forceRefresh is passed or invalidateCache empties the
        /// Barrel first.
        /// </summary>
        public static TimeSpan CACHE_EXPIRY = TimeSpan.FromHours(2);

        /// <summary>
        /// MonkeyCache needs Barrel.ApplicationId set before Barrel.Current is first used, since it
        /// names the cache's storage; call this at startup before GetUser, GetCoachUser or
        /// invalidateCache.
        /// </summary>
        public static void initCache() 
        {
            Barrel.ApplicationId = "alterex";
        }

        public static void invalidateCache() 
        {
            // Empties every key in the Barrel, not only profile entries. Afterwards a connected
            // GetUser or GetCoachUser finds nothing and fetches again, and an offline one finds
            // nothing and falls through to the network attempt.
            Barrel.Current.EmptyAll();
        }
		
		/// <summary>
		/// Posts the four sign-up fields as a form and returns the server's ProfileResponse. The
		/// HTTP status code is not inspected, so whatever body comes back is parsed, and a body
		/// that isn't valid JSON for ProfileResponse throws into the catch.
		/// </summary>
		public static async Task<ProfileResponse> signup(string email, string pwd, string fname, string lname)
        {
            var link = BaseUrl + "login/signup";

            try
            {

                // Keys must match what the sign-up endpoint reads; note the password goes as pwd
                // here but as password in login.
                var values = new[]
                {
                    new KeyValuePair<string, string>("email", email),
                    new KeyValuePair<string, string>("pwd", pwd),
                    new KeyValuePair<string, string>("fname", fname),
                    new KeyValuePair<string, string>("lname", lname),
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                // PostAsync completes for any HTTP status; only transport failures such as no
                // connection or a timeout throw at this point.
                var response = await httpClient.PostAsync(link, content);
                // A body of JSON null deserializes to null, which is returned as is, so a caller
                // can receive null rather than a status 0 object.
                var a = JsonConvert.DeserializeObject<ProfileResponse>(await response.Content.ReadAsStringAsync());
                return a;
            }
            catch (Exception e)
            {
                // Network and parse errors become status 0 with the exception text in msg, so the
                // caller has a reason to show.
                return new ProfileResponse() {status = 0, msg = e.Message};
            }
        }

        /// <summary>
        /// Checks the email and password against the server and returns its LoginResponse
        /// unchanged; what the reply carries on success is decided by LoginResponse and the server.
        /// </summary>
        public static async Task<LoginResponse> login(string email, string password)
        {
            var link = BaseUrl + "login/check";

            try
            {

                var values = new[]
                {
                    new KeyValuePair<string, string>("email", email),
                    new KeyValuePair<string, string>("password", password)
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                var a = JsonConvert.DeserializeObject<LoginResponse>(await response.Content.ReadAsStringAsync());
                return a;
            }
            catch (Exception e)
            {
                // Unlike signup, the failure object carries no msg, so a caller only sees status 0
                // and cannot tell a network error from a parse error.
                return new LoginResponse() { status = 0 };
            }
        }

        /// <summary>
        /// Sends email, old and new password together in one form; the server decides whether the
        /// old one matches, and the generic NormalResponse status carries the outcome.
        /// </summary>
        public static async Task<NormalResponse> ChangePassword(string email, string old_password, string new_password)
        {
            var link = BaseUrl + "login/change_password";

            try
            {

                var values = new[]
                {
                    new KeyValuePair<string, string>("email", email),
                    new KeyValuePair<string, string>("old_password", old_password),
                    new KeyValuePair<string, string>("new_password", new_password)
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                var a = JsonConvert.DeserializeObject<NormalResponse>(await response.Content.ReadAsStringAsync());
                return a;
            }
            catch (Exception e)
            {
                // Failure gives status 0 without a message, the same shape a rejected change may
                // take, so callers see one failure value for both.
                return new NormalResponse() { status = 0};
            }
        }

        /// <summary>
        /// Posts only the email; any reset flow after that happens on the server, and this call
        /// just relays its status.
        /// </summary>
        public static async Task<NormalResponse> ForgotPassword(string email)
        {
            var link = BaseUrl + "login/forgot_password";

            try
            {

                var values = new[]
                {
                    new KeyValuePair<string, string>("email", email)
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                var a = JsonConvert.DeserializeObject<NormalResponse>(await response.Content.ReadAsStringAsync());
                return a;
            }
            catch (Exception e)
            {
                return new NormalResponse() { status = 0 };
            }
        }

        /// <summary>
        /// Sends the full editable profile in one form, so every field is overwritten with what is
        /// passed, including empty strings. Numbers are turned into text with +"": the int id
        /// prints in plain decimal, while the floats use float.ToString() and so the current
        /// culture. For example, a height of 1.75 goes out as "1.75" or "1,75" depending on the
        /// device locale.
        /// </summary>
        public static async Task<ProfileResponse> updateProfile(int id, string dob, string gender, float height, float weight, float shoesize, float handsize, string lang, string fname, string lname, string image_link)
        {
            var link = BaseUrl + "login/update_profile";
            try
            {

                // image_link is sent under the key image, while the other keys keep their
                // parameter names.
                var values = new[]
                {
                    new KeyValuePair<string, string>("id", id+""),
                    new KeyValuePair<string, string>("dob", dob),
                    new KeyValuePair<string, string>("gender", gender),
                    new KeyValuePair<string, string>("dob", dob),
                    new KeyValuePair<string, string>("height", height+""),
                    new KeyValuePair<string, string>("weight", weight+""),
                    new KeyValuePair<string, string>("shoesize", shoesize+""),
                    new KeyValuePair<string, string>("handsize", handsize+""),
                    new KeyValuePair<string, string>("lang", lang),
                    new KeyValuePair<string, string>("fname", fname),
                    new KeyValuePair<string, string>("lname", lname),
                    new KeyValuePair<string, string>("image", image_link),
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                var a = JsonConvert.DeserializeObject<ProfileResponse>(await response.Content.ReadAsStringAsync());
                return a;
            }
            catch (Exception e)
            {
                // Failure returns status 0 with the exception text, the same shape signup uses.
                return new ProfileResponse() { status = 0, msg = e.Message };
            }
        }

        /// <summary>
        /// Sends the raw bytes as a single multipart part whose Content-Disposition names the field
        /// image and the file image.jpg. form.Add without a name keeps that disposition, so the
        /// server receives the part under that field name. The bytes go as given, with no check on
        /// format or size.
        /// </summary>
        public static async Task<ImageUploadResponse> UploadUserImage(byte[] image)
        {
            var link = BaseUrl + "login/upload_user_image";
            try
            {
                // MultipartFormDataContent produces its own boundary and the outer multipart
                // Content-Type header for the request.
                var form = new MultipartFormDataContent();
                var fileContent = new ByteArrayContent(image);
                // This sets only the part's own Content-Type; the enclosing request header comes
                // from the form above.
                fileContent.Headers.ContentType = MediaTypeHeaderValue.Parse("multipart/form-data");
                fileContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment")
                {
                    FileName = "image.jpg",
                    Name = "image",
                };
                form.Add(fileContent);

                var httpClient = HttpClientSingleton.GetInstance;
                var response = await httpClient.PostAsync(link, form);
                var a = JsonConvert.DeserializeObject<ImageUploadResponse>(await response.Content.ReadAsStringAsync());
                return a;
            }
            catch (Exception e)
            {
                // Status 0 with no message; a null image ends here too, since ByteArrayContent
                // does not accept a null array.
                return new ImageUploadResponse() { status = 0 };
            }
        }

        /// <summary>
        /// Same part layout as UploadUserImage but posted to the backup endpoint, with field name
        /// file and file name pr_image.jpg. The server reads the part by that field name, so the
        /// name can't be changed on this side alone.
        /// </summary>
        public static async Task<ImageUploadResponse> UploadPracticeImage(byte[] image)
        {
            var link = BaseUrl + "backup/upload_practice_image";
            try
            {
                var form = new MultipartFormDataContent();
                var fileContent = new ByteArrayContent(image);
                fileContent.Headers.ContentType = MediaTypeHeaderValue.Parse("multipart/form-data");
                fileContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment")
                {
                    FileName = "pr_image.jpg",
                    Name = "file",
                };
                form.Add(fileContent);

                var httpClient = HttpClientSingleton.GetInstance;
                var response = await httpClient.PostAsync(link, form);
                var a = JsonConvert.DeserializeObject<ImageUploadResponse>(await response.Content.ReadAsStringAsync());
                return a;
            }
            catch (Exception e)
            {
                return new ImageUploadResponse() { status = 0 };
            }
        }

        /// <summary>
        /// Ships a query text and a table name for one user to the backup endpoint. The query is
        /// sent verbatim as a form value, percent-encoded by FormUrlEncodedContent, and is neither
        /// built nor checked here.
        /// </summary>
        public static async Task<UploadResponse> uploadData(int user_id, string query, string tblName)
        {
            var link = BaseUrl + "backup/upload";

            try
            {

                var values = new[]
                {
                    new KeyValuePair<string, string>("user_id", user_id+""),
                    new KeyValuePair<string, string>("query", query),
                    new KeyValuePair<string, string>("tblName", tblName),
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                var a = JsonConvert.DeserializeObject<UploadResponse>(await response.Content.ReadAsStringAsync());
                return a;
            }
            catch (Exception e)
            {
                // On failure msg holds the exception text, so a backup loop can log why one upload
                // did not reach the server.
                return new UploadResponse() { status = 0, msg = e.Message };
            }
        }

        /// <summary>
        /// Asks the backup endpoint for a page of one table's rows. Paging is driven entirely by
        /// the caller through page_limit and offset, both sent as decimal text, so walking a table
        /// means calling again with a new offset.
        /// </summary>
        public static async Task<DownloadResponse> downloadData(int user_id, string tblName, int page_limit, int offset)
        {
            var link = BaseUrl + "backup/downloadRows";

            try
            {

                var values = new[]
                {
                    new KeyValuePair<string, string>("user_id", user_id+""),
                    new KeyValuePair<string, string>("page_limit", page_limit+""),
                    new KeyValuePair<string, string>("offset", offset+""),
                    new KeyValuePair<string, string>("tblName", tblName),
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                // The body is read into its own variable before parsing; the result is the same as
                // parsing the read inline as the other methods do.
                var data = await response.Content.ReadAsStringAsync();
                var a = JsonConvert.DeserializeObject<DownloadResponse>(data);
                return a;
            }
            catch (Exception e)
            {
                return new DownloadResponse() { status = 0, msg = e.Message };
            }
        }

        /// <summary>
        /// Submits the whole coach application in one form of 22 pairs: identity, address, profile
        /// text, three package fields, bank details and the image link. Every string is sent as
        /// passed, and nothing here checks formats such as zip, phone or routing number.
        /// </summary>
        public static async Task<CoachProfileResponse> ApplyToCoach(int user_id, string legal_fname, string legal_lname, string legal_mname, string phone, string street, string city, string state, string country, string zip, string bio, string accolades, string certs, string pkg1, string pkg2, string pkg3, string account_name, string bank_name, string account_number, string routing_number, string account_type, string image_link)
        {
            var link = BaseUrl + "login/apply_to_coach";

            try
            {

                // user_id is the only number and is formatted with +""; image_link again travels
                // under the key image.
                var values = new[]
                {
                    new KeyValuePair<string, string>("user_id", user_id+""),
                    new KeyValuePair<string, string>("legal_fname", legal_fname),
                    new KeyValuePair<string, string>("legal_lname", legal_lname),
                    new KeyValuePair<string, string>("legal_mname", legal_mname),
                    new KeyValuePair<string, string>("phone", phone),
                    new KeyValuePair<string, string>("street", street),
                    new KeyValuePair<string, string>("city", city),
                    new KeyValuePair<string, string>("state", state),
                    new KeyValuePair<string, string>("country", country),
                    new KeyValuePair<string, string>("zip", zip),
                    new KeyValuePair<string, string>("bio", bio),
                    new KeyValuePair<string, string>("accolades", accolades),
                    new KeyValuePair<string, string>("certs", certs),
                    new KeyValuePair<string, string>("pkg1", pkg1),
                    new KeyValuePair<string, string>("pkg2", pkg2),
                    new KeyValuePair<string, string>("pkg3", pkg3),
                    new KeyValuePair<string, string>("account_name", account_name),
                    new KeyValuePair<string, string>("bank_name", bank_name),
                    new KeyValuePair<string, string>("account_number", account_number),
                    new KeyValuePair<string, string>("routing_number", routing_number),
                    new KeyValuePair<string, string>("account_type", account_type),
                    new KeyValuePair<string, string>("image", image_link),
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                var a = JsonConvert.DeserializeObject<CoachProfileResponse>(await response.Content.ReadAsStringAsync());
                return a;
            }
            catch (Exception e)
            {
                // Status 0 with the exception text, so the application screen can show why
                // submission failed.
                return new CoachProfileResponse() { status = 0, msg = e.Message };
            }
        }

        /// <summary>
        /// Identical to UploadUserImage in part name and file name; only the endpoint differs, so
        /// the two must be kept in step if the form layout changes.
        /// </summary>
        public static async Task<ImageUploadResponse> UploadCoachUserImage(byte[] image)
        {
            var link = BaseUrl + "login/upload_coach_user_image";
            try
            {
                var form = new MultipartFormDataContent();
                var fileContent = new ByteArrayContent(image);
                fileContent.Headers.ContentType = MediaTypeHeaderValue.Parse("multipart/form-data");
                fileContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment")
                {
                    FileName = "image.jpg",
                    Name = "image",
                };
                form.Add(fileContent);

                var httpClient = HttpClientSingleton.GetInstance;
                var response = await httpClient.PostAsync(link, form);
                var a = JsonConvert.DeserializeObject<ImageUploadResponse>(await response.Content.ReadAsStringAsync());
                return a;
            }
            catch (Exception e)
            {
                return new ImageUploadResponse() { status = 0 };
            }
        }

        /// <summary>
        /// Returns a coach profile from the Barrel when it can, otherwise from the server. Offline
        /// it takes any stored entry regardless of age. Online it reuses a stored entry only when
        /// forceRefresh is false and the entry has not expired. Whenever that leaves nothing, it
        /// does a GET and caches a successful reply for CACHE_EXPIRY.
        /// </summary>
        public static async Task<CoachProfileResponse> GetCoachUser(int coach_id, bool forceRefresh = false)
        {
            // The id is part of the path, and the full URL doubles as the cache key, so each coach
            // has its own entry; coach 42, for example, is keyed by BaseUrl followed by
            // login/get_coach_user/id/42.
            var link = BaseUrl + "login/get_coach_user/id/" + coach_id;

            CoachProfileResponse coachUser = null;
            // These connectivity and Barrel reads sit outside the try, so an exception from them
            // reaches the caller instead of becoming status 0.
            if (!CrossConnectivity.Current.IsConnected)
            {
                // Offline, the stored entry is taken whatever its age. If there is none, coachUser
                // stays null and the network fetch below is still attempted.
                coachUser = Barrel.Current.Get<CoachProfileResponse>(key: link);
            }
            else if (!forceRefresh && !Barrel.Current.IsExpired(key: link))
            {
                // Connected and not forced: a fresh entry is reused. A missing key yields null
                // here and so falls through to the fetch.
                coachUser = Barrel.Current.Get<CoachProfileResponse>(key: link);
            }


            try
            {
                // Null is the single signal for "go to the network", whichever branch above left
                // it so.
                if (coachUser == null)
                {
                    // GetStringAsync throws on a non-success HTTP status, so unlike the POST calls
                    // an error page is never parsed; that throw is caught below.
                    coachUser = JsonConvert.DeserializeObject<CoachProfileResponse>(await HttpClientSingleton.GetInstance.GetStringAsync(link));
                    // Only status 1 replies are stored, so a failed lookup is not cached for two
                    // hours and the next call tries again. A reply that deserializes to null
                    // throws at this status read and ends in the catch.
                    if (coachUser.status == 1)
                        Barrel.Current.Add<CoachProfileResponse>(key: link, data: coachUser, expireIn: CACHE_EXPIRY);
                }
                return coachUser;
            }
            catch (Exception e)
            {
                // The failure object has status 0 and the exception text, and is not cached.
                return new CoachProfileResponse() { status = 0, msg = e.Message };
            }
        }

        /// <summary>
        /// Same cache-then-network flow as GetCoachUser, keyed by the get_user URL for this user
        /// id, so coach and user entries never share a key.
        /// </summary>
        public static async Task<ProfileResponse> GetUser(int user_id, bool forceRefresh = false)
        {
            var link = BaseUrl + "login/get_user/id/" + user_id;

            ProfileResponse user = null;
            // As in GetCoachUser, this check and the Barrel reads below run outside the try.
            if (!CrossConnectivity.Current.IsConnected)
            {
                user = Barrel.Current.Get<ProfileResponse>(key: link);
            }
            else if (!forceRefresh && !Barrel.Current.IsExpired(key: link))
            {
                user = Barrel.Current.Get<ProfileResponse>(key: link);
            }


            try
            {
                // Reached with null when offline with nothing stored, when forced, or when the
                // entry is missing or expired.
                if (user == null)
                {
                    user = JsonConvert.DeserializeObject<ProfileResponse>(await HttpClientSingleton.GetInstance.GetStringAsync(link));
                    // Only successful profiles are cached, each for CACHE_EXPIRY; invalidateCache
                    // or forceRefresh are the ways to bypass a stored one sooner.
                    if (user.status == 1)
                        Barrel.Current.Add<ProfileResponse>(key: link, data: user, expireIn: CACHE_EXPIRY);
                }
                return user;
            }
            catch (Exception e)
            {
                return new ProfileResponse() { status = 0, msg = e.Message };
            }
        }

        /// <summary>
        /// Like UploadUserImage but with a second text part named image_mode in the same multipart
        /// body, so the server gets the image and its mode together. The mode string is passed
        /// through unchanged.
        /// </summary>
        public static async Task<ImageUploadResponse> UploadTeamImage(byte[] image, string image_mode)
        {
            var link = BaseUrl + "teams/upload_team_image";
            try
            {
                var form = new MultipartFormDataContent();
                var fileContent = new ByteArrayContent(image);
                fileContent.Headers.ContentType = MediaTypeHeaderValue.Parse("multipart/form-data");
                fileContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment")
                {
                    FileName = "image.jpg",
                    Name = "image",
                };
                form.Add(fileContent);
                // Giving the name here sets that part's form field, unlike the image part, whose
                // name comes from its own disposition.
                form.Add(new StringContent(image_mode), "image_mode");

                var httpClient = HttpClientSingleton.GetInstance;
                var response = await httpClient.PostAsync(link, form);
                var a = JsonConvert.DeserializeObject<ImageUploadResponse>(await response.Content.ReadAsStringAsync());
                return a;
            }
            catch (Exception e)
            {
                return new ImageUploadResponse() { status = 0 };
            }
        }

        /// <summary>
        /// Creates a team owned by coach_id. Both images go only as links, under the keys
        /// profile_image and cover_image, and the reply is parsed as a TeamProfileResponse.
        /// </summary>
        public static async Task<TeamProfileResponse> CreateTeam(int coach_id, string name, string city, string state, string country, string info, string profile_image_link, string cover_image_link)
        {
            var link = BaseUrl + "teams/create_team";
            try
            {

                var values = new[]
                {
                    new KeyValuePair<string, string>("coach_id", coach_id+""),
                    new KeyValuePair<string, string>("name", name),
                    new KeyValuePair<string, string>("city", city),
                    new KeyValuePair<string, string>("state", state),
                    new KeyValuePair<string, string>("country", country),
                    new KeyValuePair<string, string>("info", info),
                    new KeyValuePair<string, string>("profile_image", profile_image_link),
                    new KeyValuePair<string, string>("cover_image", cover_image_link),
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                var a = JsonConvert.DeserializeObject<TeamProfileResponse>(await response.Content.ReadAsStringAsync());
                return a;
            }
            catch (Exception e)
            {
                // Status 0 with the exception text, matching the other profile-style calls.
                return new TeamProfileResponse() { status = 0, msg = e.Message };
            }
        }

        /// <summary>
        /// Adds several users to one team in a single request by repeating the key user_ids[] once
        /// per id. For team 7 and ids {3, 9}, the body is
        /// team_id=7&amp;user_ids%5B%5D=3&amp;user_ids%5B%5D=9, since FormUrlEncodedContent
        /// percent-encodes the brackets.
        /// </summary>
        public static async Task<NormalResponse> AddTeamMember(int teamId, int[] userIdsArray)
        {
            var link = BaseUrl + "teams/add_team_member";
            try
            {
                // A List is used because the number of pairs depends on the array length; it is
                // turned into an array only when the content is built.
                var values = new List<KeyValuePair<string, string>>();
                values.Add(new KeyValuePair<string, string>("team_id", teamId.ToString()));
                // An empty array sends just team_id. A null array throws here and comes back as
                // status 0 with the exception text.
                foreach(int userId in userIdsArray)
                {
                    values.Add(new KeyValuePair<string, string>("user_ids[]", userId.ToString()));
                }
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values.ToArray());
                var response = await httpClient.PostAsync(link, content);
                var a = JsonConvert.DeserializeObject<NormalResponse>(await response.Content.ReadAsStringAsync());
                return a;
            }
            catch (Exception e)
            {
                return new NormalResponse() { status = 0, msg = e.Message };
            }
        }

        /// <summary>
        /// First of the list calls. They all post a small form and expect a NormalResponse whose
        /// data is a JSON string holding the actual list.
        /// </summary>
        public static async Task<List<Team>> GetCoachTeams(int coachId)
        {
            var link = BaseUrl + "teams/get_coach_teams";
            try
            {
                var values = new[]
                {
                    new KeyValuePair<string, string>("coach_id", coachId+""),
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                // The reply is decoded twice: first into NormalResponse, then its data string into
                // List<Team>. If data is null, as on a server error without a payload, the second
                // DeserializeObject throws and the catch returns an empty list.
                var a = JsonConvert.DeserializeObject<List<Team>>((JsonConvert.DeserializeObject<NormalResponse>(await response.Content.ReadAsStringAsync())).data);
                return a;
            }
            catch (Exception e)
            {
                // An empty list stands for both failure and "no teams", so callers can't tell the
                // two apart from the result.
                return new List<Team>();
            }
        }

        /// <summary>
        /// Same two-step decode as GetCoachTeams, keyed by user_id instead of coach_id.
        /// </summary>
        public static async Task<List<Team>> GetSwimmerTeams(int userId)
        {
            var link = BaseUrl + "teams/get_swimmer_teams";
            try
            {
                var values = new[]
                {
                    new KeyValuePair<string, string>("user_id", userId+""),
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                var a = JsonConvert.DeserializeObject<List<Team>>((JsonConvert.DeserializeObject<NormalResponse>(await response.Content.ReadAsStringAsync())).data);
                return a;
            }
            catch (Exception e)
            {
                return new List<Team>();
            }
        }

        /// <summary>
        /// The filter goes out as the enum's number via ToString("d"). For example,
        /// UserConnectionStatus.PENDING_AND_ACCEPTED is sent as "3" and ACCEPTED as "1", so the
        /// enum values must match the server's codes.
        /// </summary>
        public static async Task<List<User>> GetCoachSwimmers(int coachId, UserConnectionStatus status)
        {
            var link = BaseUrl + "coaches/get_coach_swimmers";
            try
            {
                var values = new[]
                {
                    new KeyValuePair<string, string>("coach_id", coachId+""),
                    new KeyValuePair<string, string>("status", status.ToString("d")),
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                var a = JsonConvert.DeserializeObject<List<User>>((JsonConvert.DeserializeObject<NormalResponse>(await response.Content.ReadAsStringAsync())).data);
                return a;
            }
            catch (Exception e)
            {
                return new List<User>();
            }
        }

        /// <summary>
        /// Paged name search for coaches. Both the searching user's id and a coach id are sent,
        /// page selects the slice, and the list comes out of the data string as in GetCoachTeams.
        /// </summary>
        public static async Task<List<CoachUser>> FindCoaches(int userId, int coachUserId, string findName, int page)
        {
            var link = BaseUrl + "coaches/find_coaches";
            try
            {
                var values = new[]
                {
                    new KeyValuePair<string, string>("user_id", userId+""),
                    new KeyValuePair<string, string>("coach_id", coachUserId+""),
                    new KeyValuePair<string, string>("name", findName),
                    new KeyValuePair<string, string>("page", page+""),
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                var a = JsonConvert.DeserializeObject<List<CoachUser>>((JsonConvert.DeserializeObject<NormalResponse>(await response.Content.ReadAsStringAsync())).data);
                return a;
            }
            catch (Exception e)
            {
                return new List<CoachUser>();
            }
        }

        /// <summary>
        /// Same request shape as FindCoaches, but posted under login and decoded into
        /// List&lt;User&gt;.
        /// </summary>
        public static async Task<List<User>> FindSwimmers(int userId, int coachUserId, string findName, int page)
        {
            var link = BaseUrl + "login/find_swimmers";
            try
            {
                var values = new[]
                {
                    new KeyValuePair<string, string>("user_id", userId+""),
                    new KeyValuePair<string, string>("coach_id", coachUserId+""),
                    new KeyValuePair<string, string>("name", findName),
                    new KeyValuePair<string, string>("page", page+""),
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                var a = JsonConvert.DeserializeObject<List<User>>((JsonConvert.DeserializeObject<NormalResponse>(await response.Content.ReadAsStringAsync())).data);
                return a;
            }
            catch (Exception e)
            {
                return new List<User>();
            }
        }

        /// <summary>
        /// Same request shape again for teams; a failed search and an empty page both come back as
        /// an empty list.
        /// </summary>
        public static async Task<List<Team>> FindTeams(int userId, int coachUserId, string findName, int page)
        {
            var link = BaseUrl + "teams/find_teams";
            try
            {
                var values = new[]
                {
                    new KeyValuePair<string, string>("user_id", userId+""),
                    new KeyValuePair<string, string>("coach_id", coachUserId+""),
                    new KeyValuePair<string, string>("name", findName),
                    new KeyValuePair<string, string>("page", page+""),
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                var a = JsonConvert.DeserializeObject<List<Team>>((JsonConvert.DeserializeObject<NormalResponse>(await response.Content.ReadAsStringAsync())).data);
                return a;
            }
            catch (Exception e)
            {
                return new List<Team>();
            }
        }

        /// <summary>
        /// Fetches all reviews for one coach with no paging parameter, so the server decides how
        /// many come back.
        /// </summary>
        public static async Task<List<CoachReview>> GetCoachReviews(int coachId)
        {
            var link = BaseUrl + "coaches/get_coach_reviews";
            try
            {
                var values = new[]
                {
                    new KeyValuePair<string, string>("coach_id", coachId+""),
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                var a = JsonConvert.DeserializeObject<List<CoachReview>>((JsonConvert.DeserializeObject<NormalResponse>(await response.Content.ReadAsStringAsync())).data);
                return a;
            }
            catch (Exception e)
            {
                return new List<CoachReview>();
            }
        }


        //status 1 - success
        //status 0 - error
        //status 2 - already connected
        //status 3 - pending
        public static async Task<int> SwimmerConnectToCoach(int userId, int coachId)
        {
            // Only the envelope's status field is returned; any data in the reply is ignored.
            var link = BaseUrl + "coaches/swimmer_connect_to_coach";
            try
            {
                var values = new[]
                {
                    new KeyValuePair<string, string>("user_id", userId+""),
                    new KeyValuePair<string, string>("coach_id", coachId+""),
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                // A body of JSON null makes the status read throw, which the catch turns into 0.
                return (JsonConvert.DeserializeObject<NormalResponse>(await response.Content.ReadAsStringAsync())).status;
            }
            catch (Exception e)
            {
                // Any exception maps to 0, the same code the server uses for an error, so callers
                // can't tell a network failure from a rejected request.
                return 0;
            }
        }

        //status 1 - success
        //status 0 - error
        //status 2 - already connected
        //status 3 - pending
        public static async Task<int> SwimmerConnectToSwimmer(int userId, int friendId)
        {
            // Same request and return shape as SwimmerConnectToCoach, with friend_id naming the
            // other swimmer.
            var link = BaseUrl + "login/swimmer_connect_to_swimmer";
            try
            {
                var values = new[]
                {
                    new KeyValuePair<string, string>("user_id", userId+""),
                    new KeyValuePair<string, string>("friend_id", friendId+""),
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                return (JsonConvert.DeserializeObject<NormalResponse>(await response.Content.ReadAsStringAsync())).status;
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        //status 1 - success
        //status 0 - error
        //status 2 - already connected
        //status 3 - pending
        public static async Task<int> CoachConnectToSwimmer(int coachId, int userId)
        {
            // The reverse direction of SwimmerConnectToCoach: the coach starts the request, with
            // the same four status codes coming back.
            var link = BaseUrl + "coaches/coach_connect_to_swimmer";
            try
            {
                var values = new[]
                {
                    new KeyValuePair<string, string>("coach_id", coachId+""),
                    new KeyValuePair<string, string>("user_id", userId+""),
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                return (JsonConvert.DeserializeObject<NormalResponse>(await response.Content.ReadAsStringAsync())).status;
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        /// <summary>
        /// Lists the coaches attached to a team, decoded from the data string as in GetCoachTeams.
        /// </summary>
        public static async Task<List<CoachUser>> GetTeamCoaches(int teamId)
        {
            var link = BaseUrl + "teams/get_team_coaches";
            try
            {
                var values = new[]
                {
                    new KeyValuePair<string, string>("team_id", teamId+""),
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                var a = JsonConvert.DeserializeObject<List<CoachUser>>((JsonConvert.DeserializeObject<NormalResponse>(await response.Content.ReadAsStringAsync())).data);
                return a;
            }
            catch (Exception e)
            {
                return new List<CoachUser>();
            }
        }

        //status 1 - success
        //status 0 - error
        //status 2 - already connected
        //status 3 - pending
        public static async Task<int> JoinToTeam(int userId, int teamId)
        {
            // Asks to join a team as the given user; the numeric status is returned unchanged for
            // the caller to branch on.
            var link = BaseUrl + "teams/join_to_team";
            try
            {
                var values = new[]
                {
                    new KeyValuePair<string, string>("user_id", userId+""),
                    new KeyValuePair<string, string>("team_id", teamId+""),
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                return (JsonConvert.DeserializeObject<NormalResponse>(await response.Content.ReadAsStringAsync())).status;
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        //status 1 - success
        //status 0 - error
        //status 2 - already connected
        //status 3 - pending
        public static async Task<int> InviteToTeam(int coachId, int userId, int teamId)
        {
            // The coach sends the invite, so all three ids go in one form; the return codes are
            // the same as JoinToTeam.
            var link = BaseUrl + "teams/invite_to_team";
            try
            {
                var values = new[]
                {
                    new KeyValuePair<string, string>("coach_id", coachId+""),
                    new KeyValuePair<string, string>("user_id", userId+""),
                    new KeyValuePair<string, string>("team_id", teamId+""),
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                return (JsonConvert.DeserializeObject<NormalResponse>(await response.Content.ReadAsStringAsync())).status;
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        /// <summary>
        /// status is a TeamMemberStatus sent by its number, so PENDING_FROM_COACH goes as "4" and
        /// ACCEPTED as "1".
        /// </summary>
        public static async Task<List<User>> GetTeamSwimmers(int teamId, TeamMemberStatus status)
        {
            var link = BaseUrl + "teams/get_team_swimmers";
            try
            {
                var values = new[]
                {
                    new KeyValuePair<string, string>("team_id", teamId+""),
                    new KeyValuePair<string, string>("status", status.ToString("d")),
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                var a = JsonConvert.DeserializeObject<List<User>>((JsonConvert.DeserializeObject<NormalResponse>(await response.Content.ReadAsStringAsync())).data);
                return a;
            }
            catch (Exception e)
            {
                return new List<User>();
            }
        }

        /// <summary>
        /// Sends two separate filters: friendStatus from UserConnectionStatus and teamStatus from
        /// TeamMemberStatus, both as numbers, together with the team id. The server combines them;
        /// this method only forwards them.
        /// </summary>
        public static async Task<List<User>> GetUserFriendSwimmers(int userId, UserConnectionStatus friendStatus, int teamId, TeamMemberStatus teamStatus)
        {
            var link = BaseUrl + "login/get_user_friend_swimmers";
            try
            {
                var values = new[]
                {
                    new KeyValuePair<string, string>("user_id", userId+""),
                    new KeyValuePair<string, string>("friend_status", friendStatus.ToString("d")),
                    new KeyValuePair<string, string>("team_id", teamId.ToString()),
                    new KeyValuePair<string, string>("team_status", teamStatus.ToString("d")),
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                var a = JsonConvert.DeserializeObject<List<User>>((JsonConvert.DeserializeObject<NormalResponse>(await response.Content.ReadAsStringAsync())).data);
                return a;
            }
            catch (Exception e)
            {
                return new List<User>();
            }
        }

        /// <summary>
        /// Fetches all notifications for one user in one reply, decoded from the data string into
        /// List&lt;TeamNotification&gt;.
        /// </summary>
        public static async Task<List<TeamNotification>> FetchNotifications(int userId)
        {
            var link = BaseUrl + "login/fetch_user_notifications";
            try
            {
                var values = new[]
                {
                    new KeyValuePair<string, string>("user_id", userId+""),
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                var a = JsonConvert.DeserializeObject<List<TeamNotification>>((JsonConvert.DeserializeObject<NormalResponse>(await response.Content.ReadAsStringAsync())).data);
                return a;
            }
            catch (Exception e)
            {
                return new List<TeamNotification>();
            }
        }

        /// <summary>
        /// Reports success as res.status == 1; every other status, and any exception, gives false.
        /// </summary>
        public static async Task<bool> DeleteNotification(int userId, int notificationId)
        {
            var link = BaseUrl + "login/delete_user_notification";
            try
            {
                var values = new[]
                {
                    new KeyValuePair<string, string>("user_id", userId+""),
                    new KeyValuePair<string, string>("notif_id", notificationId+""),
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                var res = JsonConvert.DeserializeObject<NormalResponse>(await response.Content.ReadAsStringAsync());
                // data must itself parse as JSON. If it is null or not valid JSON, this throws and
                // the method returns false even when status was 1.
                var a = JsonConvert.DeserializeObject<string>(res.data);
                return res.status == 1;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        //status 1 - success
        //status 0 - error
        public static async Task<int> AcceptCoachConnectionFromSwimmer(int coachId, int userId, Boolean accept)
        {
            // The coach answers a swimmer's request. action is "1" to accept and "2" otherwise,
            // the same numbers as ACCEPTED and DECLINED in UserConnectionStatus.
            var link = BaseUrl + "coaches/accept_coach_connection_from_swimmer";
            try
            {
                var values = new[]
                {
                    new KeyValuePair<string, string>("coach_id", coachId+""),
                    new KeyValuePair<string, string>("user_id", userId+""),
                    new KeyValuePair<string, string>("action", accept ? "1" : "2"),
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                return (JsonConvert.DeserializeObject<NormalResponse>(await response.Content.ReadAsStringAsync())).status;
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        //status 1 - success
        //status 0 - error
        public static async Task<int> AcceptCoachConnectionFromCoach(int userId, int coachId, Boolean accept)
        {
            // The swimmer's answer to a coach-started request, with the same action codes; the ids
            // are ordered user then coach here, the reverse of AcceptCoachConnectionFromSwimmer.
            var link = BaseUrl + "coaches/accept_coach_connection_from_coach";
            try
            {
                var values = new[]
                {
                    new KeyValuePair<string, string>("user_id", userId+""),
                    new KeyValuePair<string, string>("coach_id", coachId+""),
                    new KeyValuePair<string, string>("action", accept ? "1" : "2"),
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                return (JsonConvert.DeserializeObject<NormalResponse>(await response.Content.ReadAsStringAsync())).status;
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        //status 1 - success
        //status 0 - error
        public static async Task<int> AcceptJoinTeam(int userId, int teamId, Boolean accept)
        {
            // Answers a swimmer's request to join a team; false for accept sends "2", so declining
            // is an explicit request rather than a missing call.
            var link = BaseUrl + "teams/accept_join_team";
            try
            {
                var values = new[]
                {
                    new KeyValuePair<string, string>("user_id", userId+""),
                    new KeyValuePair<string, string>("team_id", teamId+""),
                    new KeyValuePair<string, string>("action", accept ? "1" : "2"),
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                return (JsonConvert.DeserializeObject<NormalResponse>(await response.Content.ReadAsStringAsync())).status;
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        //status 1 - success
        //status 0 - error
        public static async Task<int> AcceptSwimmerConnection(int userId, int friendId, Boolean accept)
        {
            // Answers a swimmer-to-swimmer request started by SwimmerConnectToSwimmer, with the
            // same action coding.
            var link = BaseUrl + "login/accept_swimmer_connection";
            try
            {
                var values = new[]
                {
                    new KeyValuePair<string, string>("user_id", userId+""),
                    new KeyValuePair<string, string>("friend_id", friendId+""),
                    new KeyValuePair<string, string>("action", accept ? "1" : "2"),
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                return (JsonConvert.DeserializeObject<NormalResponse>(await response.Content.ReadAsStringAsync())).status;
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        //status 1 - success
        //status 0 - error
        public static async Task<int> AcceptInviteTeam(int userId, int coachId, int teamId, Boolean accept)
        {
            // Answers a coach's team invite. coach_id travels along with user and team so the
            // server can match the invite that InviteToTeam created.
            var link = BaseUrl + "teams/accept_invite_team";
            try
            {
                var values = new[]
                {
                    new KeyValuePair<string, string>("user_id", userId+""),
                    new KeyValuePair<string, string>("coach_id", coachId+""),
                    new KeyValuePair<string, string>("team_id", teamId+""),
                    new KeyValuePair<string, string>("action", accept ? "1" : "2"),
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                return (JsonConvert.DeserializeObject<NormalResponse>(await response.Content.ReadAsStringAsync())).status;
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        //status 1 - success
        //status 0 - error
        public static async Task<int> PublishTeamPost(int teamId, int userId, int coachId, string postText)
        {
            // Publishes one text post to a team. Both user_id and coach_id are sent, and the
            // status alone tells whether it was stored.
            var link = BaseUrl + "teams/publish_team_post";
            try
            {
                var values = new[]
                {
                    new KeyValuePair<string, string>("team_id", teamId+""),
                    new KeyValuePair<string, string>("user_id", userId+""),
                    new KeyValuePair<string, string>("coach_id", coachId+""),
                    new KeyValuePair<string, string>("post_text", postText),
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                return (JsonConvert.DeserializeObject<NormalResponse>(await response.Content.ReadAsStringAsync())).status;
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        /// <summary>
        /// Pages through a team's posts. The same three ids as PublishTeamPost plus page are sent,
        /// and a failure or a page past the end both give an empty list.
        /// </summary>
        public static async Task<List<TeamPost>> FetchTeamPosts(int teamId, int userId, int coachId, int page)
        {
            var link = BaseUrl + "teams/fetch_team_posts";
            try
            {
                var values = new[]
                {
                    new KeyValuePair<string, string>("team_id", teamId+""),
                    new KeyValuePair<string, string>("user_id", userId+""),
                    new KeyValuePair<string, string>("coach_id", coachId+""),
                    new KeyValuePair<string, string>("page", page+""),
                };
                var httpClient = HttpClientSingleton.GetInstance;
                var content = new FormUrlEncodedContent(values);
                var response = await httpClient.PostAsync(link, content);
                var a = JsonConvert.DeserializeObject<List<TeamPost>>((JsonConvert.DeserializeObject<NormalResponse>(await response.Content.ReadAsStringAsync())).data);
                return a;
            }
            catch (Exception e)
            {
                return new List<TeamPost>();
            }
        }

        /// <summary>
        /// Nested in API, so outside code names it API.UserConnectionStatus. Its numeric values are
        /// what goes over the wire through ToString("d"), so they must stay in step with the
        /// server.
        /// </summary>
        public enum UserConnectionStatus
        {
            PENDING = 0,
            ACCEPTED = 1,
            DECLINED = 2,
            /// <summary>
            /// Sent as 3, a separate filter value of its own rather than a flag combination of 0
            /// and 1.
            /// </summary>
            PENDING_AND_ACCEPTED = 3
        }

        /// <summary>
        /// Declared out of numeric order; only the numbers matter, since GetTeamSwimmers and
        /// GetUserFriendSwimmers send them as digits.
        /// </summary>
        public enum TeamMemberStatus
        {
            /// <summary>
            /// 3 and 4 tell apart who started a pending membership; 1 and 2 share their numbers
            /// with UserConnectionStatus and with the action codes of the Accept methods.
            /// </summary>
            PENDING_FROM_SWIMMER = 3,
            PENDING_FROM_COACH = 4,
            ACCEPTED = 1,
            DECLINED = 2
        }
    }
}
