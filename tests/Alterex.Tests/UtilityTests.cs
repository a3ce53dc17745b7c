/*
 * Unit tests that pin the expected behaviour of the app's static helpers and small models: input
 * validators, distance conversions, download progress, JSON round-trips, language switching, event
 * split counts, notification field parsing, practice image and date handling, and geocode status.
 * Each test builds its inputs inline and checks the results. Only the language test changes shared
 * static state, and it sets the language back before it ends.
 */
using System;
using Alterex;
using Xunit;

namespace Alterex.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void Validators_AcceptAndRefuse()
        {
            Assert.True(Validators.isValidEmail("swim.mer_1@pool.org"));
            // A domain written as a bracketed IP literal is expected to pass, while a host with no
            // dot, as on the next line, is refused.
            Assert.True(Validators.isValidEmail("a@[10.0.0.1]"));
            Assert.False(Validators.isValidEmail("swimmer@pool"));
            Assert.False(Validators.isValidEmail("no at.org"));
            Assert.True(Validators.ValidateSocialSecNumber("123456789"));
            Assert.False(Validators.ValidateSocialSecNumber("123-45-6789"));
            // A regex-like string passed as the input must be refused, not treated as a pattern.
            Assert.False(Validators.ValidateSocialSecNumber("[0-9]"));
            Assert.True(Validators.ValidateFLnames("Mary Ann_B"));
            // Spaces and underscores are accepted in names, but an apostrophe is not.
            Assert.False(Validators.ValidateFLnames("O'Neil"));
        }

        [Fact]
        public void DistanceUtils_ConvertsDegreesAndMiles()
        {
            Assert.Equal(1.0, DistanceUtils.MilesToLatitudeDegrees(69.115), 2);
            // At latitude 60 the cosine is 0.5, so the same 10 miles should span twice as many
            // longitude degrees as latitude degrees.
            Assert.Equal(2 * DistanceUtils.MilesToLatitudeDegrees(10), DistanceUtils.MilesToLongitudeDegrees(10, 60), 6);
            // One degree of latitude along a meridian is about 69.1 miles; precision 0 compares
            // the values rounded to whole numbers.
            Assert.Equal(69.1, DistanceUtils.CalDistanceByLatlongs(0, 0, 1, 0), 0);
            Assert.Equal(0.0, DistanceUtils.CalDistanceByLatlongs(40, -74, 40, -74));
        }

        [Fact]
        public void DownloadBytesProgress_PercentAndFinished()
        {
            var third = new DownloadBytesProgress("a.jpg", 1, 3);
            // One of three bytes gives 33.333 percent, compared to 2 decimal places.
            Assert.Equal(33.333f, third.PercentComplete, 2);
            Assert.False(third.IsFinished);
            Assert.True(new DownloadBytesProgress("a.jpg", 3, 3).IsFinished);
            // A received count above the total is not reported as finished, so completion means an
            // exact match.
            Assert.False(new DownloadBytesProgress("a.jpg", 4, 3).IsFinished);
        }

        [Fact]
        public void ObjToJson_RoundTripsAModel()
        {
            var goal = new GoalListModel { model = new GoalModel("100 Free", 61000, new DateTime(2026, 8, 1), DateTime.Today, 1) };
            var json = ObjToJson.parserToSerialize(goal);
            Assert.IsType<string>(json);
            var back = ObjToJson.parserToDeserialize<GoalListModel>(json);
            // Comparing a tuple checks both round-tripped fields in a single assertion.
            Assert.Equal((61000, new DateTime(2026, 8, 1)), (back.model.goal_time, back.model.goal_date));
        }

        [Fact]
        public void NLString_SwitchesLanguageAndFallsBackToEnglish()
        {
            NLString.CurrentLangCode = "ES";
            // Repeated reads are expected to return the same cached language instance.
            Assert.Same(NLString.curLang, NLString.curLang);
            Assert.IsType<Es>(NLString.curLang);
            Assert.NotEqual(new En().Home, NLString.curLang.Home);
            // Uses reflection so that every field set in English must also be set in the Spanish
            // instance.
            Assert.All(typeof(LangLib).GetFields(), f => Assert.True(f.GetValue(new En()) == null || f.GetValue(NLString.curLang) != null, f.Name));
            NLString.CurrentLangCode = "fr";
            Assert.IsType<En>(NLString.curLang);
            // Restores English because the language code is static and would leak into other
            // tests.
            NLString.CurrentLangCode = "en";
            Assert.Equal(new[] { "en", "es" }, NLString.LangOptions.Keys);
        }

        [Fact]
        public void EventType_SplitCountBranchesAndFullName()
        {
            int Splits(int distance, string name) => new EventTypeModel(distance, name, "SCY").splitCount();
            Assert.Equal(2, Splits(50, "Free"));
            // The 200 IM is expected to have twice as many splits as the 200 Free, so stroke as
            // well as distance affects the count.
            Assert.Equal(8, Splits(200, "IM"));
            Assert.Equal(4, Splits(200, "Free"));
            Assert.Equal(4, Splits(400, "IM"));
            Assert.Equal(17, Splits(1650, "Free"));
            Assert.Equal(0, Splits(3000, "Free"));
            Assert.Equal("100 Back", new EventTypeModel(100, "Back", "LCM").getFullName());
        }

        [Fact]
        public void TeamNotification_ParamAndDataParts()
        {
            var n = new TeamNotification { param = "12>>Sharks>>extra", data = "Jo" };
            Assert.Equal("12", n.getParamAt(0));
            Assert.Equal("Sharks", n.getParamAt(1));
            // Index 2 is expected to be empty even though a third segment exists after the ">>"
            // separator.
            Assert.Equal("", n.getParamAt(2));
            Assert.Equal("Jo", n.getDataAt(0));
            // An out-of-range data index gives null, while the param lookup above gives an empty
            // string.
            Assert.Null(n.getDataAt(1));
        }

        [Fact]
        public void PracticeModel_ImageDataKindAndDateFallback()
        {
            Assert.Equal(PracticeImageDataType.NullOrEmpty, new PracticeModel().isLinkImageData());
            Assert.Equal(PracticeImageDataType.Link, new PracticeModel { imageData = "http://127.0.0.1/a.jpg" }.isLinkImageData());
            Assert.Equal(PracticeImageDataType.Base64, new PracticeModel { imageData = "iVBORw0KGgo=" }.isLinkImageData());
            // A date string that cannot be parsed falls back to a fixed value instead of throwing.
            Assert.Equal(new DateTime(1970, 1, 1), new PracticeModel { practice_dateString = "not a date" }.practice_date);
        }

        [Fact]
        public void GeoCodeResponse_SuccessFollowsStatus()
        {
            // A lowercase "ok" status is expected to count as success.
            Assert.True(new GeoCodeResponse { status = "ok" }.success);
            Assert.False(new GeoCodeResponse { status = "ZERO_RESULTS" }.success);
        }
    }
}
