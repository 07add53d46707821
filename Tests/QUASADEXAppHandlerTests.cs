/*
 * Tests QUASADEXAppHandler's static feature state and its checks on a GUI archive against two
 * small XML roots. In the range root, FIELD_A's default names the feature; in the availability
 * root, FIELD_B's validity names it. Handlers built on the same roots share the fields they
 * collect from them. CheckAndCorrectArchive asks the handler's delegates about availability, range
 * and defaults. It returns false on a read or an autocorrected problem and throws on an
 * uncorrected write.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using custom_exception;
using QUASADEXAppFeatures;
using Xunit;

namespace Tests
{
	[Collection("Serial")]
	public class QUASADEXAppHandlerTests
	{
		private const string FEATURE = "EM_APP_FLTMGT";

		private static XmlElement Xml(string text)
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml(text);
			return document.DocumentElement;
		}

		/// <summary>
		/// FIELD_A's RANGE_DEFAULT and FIELD_B's VALID each list the feature, so a handler learns
		/// which fields the feature governs.
		/// </summary>
		private static readonly XmlElement RangeRoot = Xml("<RANGE><FIELD_A><RANGE_DEFAULT><QUASADEX>" + FEATURE + "</QUASADEX></RANGE_DEFAULT></FIELD_A></RANGE>");
		private static readonly XmlElement AvailRoot = Xml("<AVAIL><FIELD_B><VALID><QUASADEX>" + FEATURE + "</QUASADEX></VALID></FIELD_B></AVAIL>");

		[Fact]
		public void ActiveFeatures_NothingIsLicensedHere()
		{
			QUASADEXAppHandler.SetActiveFeatures();
			// Nothing is licensed here, so ActiveFeature stays NONE, its string is empty and
			// ActivateFeature fails.
			Assert.Equal(QUASADEXAppHandler.FeatureEnum.NONE, QUASADEXAppHandler.ActiveFeature);
			Assert.Empty(QUASADEXAppHandler.ActiveFeatureString);
			Assert.False(QUASADEXAppHandler.ActivateFeature());
		}

		[Fact]
		public void Region_SelectsTheFeatureFilter()
		{
			// NA and the unknown XX both filter to the feature; LA, EMEA and AS filter to none.
			foreach (string region in new[] { "NA", "XX" })
			{
				QUASADEXAppHandler.Region = region;
				Assert.Equal(new List<string> { FEATURE }, QUASADEXAppHandler.GetRegionFeatureFilter());
			}
			foreach (string region in new[] { "LA", "EMEA", "AS" })
			{
				QUASADEXAppHandler.Region = region;
				Assert.Empty(QUASADEXAppHandler.GetRegionFeatureFilter());
			}
			// A null or empty region reads back as NA.
			QUASADEXAppHandler.Region = null;
			Assert.Equal("NA", QUASADEXAppHandler.Region);
			QUASADEXAppHandler.Region = "";
			Assert.Equal("NA", QUASADEXAppHandler.Region);
		}

		[Fact]
		public void ValidateFeature_ExactAndPartialActiveAndInactive()
		{
			QUASADEXAppHandler.SetActiveFeatures();
			QUASADEXAppHandler handler = new QUASADEXAppHandler(RangeRoot, AvailRoot);
			XmlNodeList none = Xml("<F/>").ChildNodes;
			XmlNodeList active = Xml("<F><Q>" + FEATURE + "</Q></F>").ChildNodes;
			XmlNodeList inactive = Xml("<F><Q active='false'>" + FEATURE + "</Q></F>").ChildNodes;
			// An empty list passes either way. A list naming the inactive feature fails whatever
			// the flag. The same feature marked active='false' passes both ways.
			Assert.True(handler.ValidateFeature(none, true));
			Assert.False(handler.ValidateFeature(active, true));
			Assert.False(handler.ValidateFeature(active, false));
			Assert.True(handler.ValidateFeature(inactive, true));
			Assert.True(handler.ValidateFeature(inactive, false));
		}

		[Fact]
		public void Handler_CollectsTheFeaturesFieldsAndSharesThemOnTheSameRoots()
		{
			QUASADEXAppHandler first = new QUASADEXAppHandler(RangeRoot, AvailRoot);
			QUASADEXAppHandler second = new QUASADEXAppHandler(RangeRoot, AvailRoot);
			FieldInfo fields = typeof(QUASADEXAppHandler).GetField("fieldChecking", BindingFlags.NonPublic | BindingFlags.Instance);
			// fieldChecking is private, so reflection reads it; Same proves both handlers hold one
			// object.
			Assert.Same(fields.GetValue(first), fields.GetValue(second));

			List<string> asked = new List<string>();
			// Even an empty GUI element makes the check ask about FIELD_B, the field taken from
			// the availability root.
			first.ValidateAvailHandler = (string tag, out ArrayList typeAttrib) => { typeAttrib = null; asked.Add(tag); return false; };
			first.CheckAndCorrectArchive(Xml("<GUI/>"), false, QUASADEXAppHandler.OperationType.READ);
			Assert.Contains("FIELD_B", asked);
		}

		[Fact]
		public void CheckAndCorrectArchive_AvailabilityRangeAutocorrectAndWriteError()
		{
			QUASADEXAppHandler handler = new QUASADEXAppHandler(RangeRoot, AvailRoot);
			// FIELD_A carries list IDs 3 and 4 for the range check; FIELD_B is marked
			// Applicable='NA'.
			XmlElement gui = Xml("<GUI><FIELD_A ListID='3' ListLetID='4'>7</FIELD_A><FIELD_B Applicable='NA'>x</FIELD_B></GUI>");
			List<string> corrected = new List<string>();
			List<int> lists = new List<int>();
			bool inRange = true;
			handler.ValidateAvailHandler = (string tag, out ArrayList typeAttrib) => { typeAttrib = null; return true; };
			// The range result comes from inRange so the test can flip it later.
			handler.ValidateRangeHandler = (string id, string value, int listID, int listLetID, ref XmlDocument updNodes, ArrayList delItems) =>
				{ lists.Add(listID); lists.Add(listLetID); return inRange; };
			handler.GetDefaultHandler = (ref XmlNode node) => corrected.Add(node.Name);

			// An available field marked Applicable='NA' is wrong; autocorrect resets it.
			Assert.False(handler.CheckAndCorrectArchive(gui, true, QUASADEXAppHandler.OperationType.WRITE));
			Assert.Equal(new[] { "FIELD_B" }, corrected);
			// The range check received FIELD_A's ListID, then its ListLetID.
			Assert.Equal(new[] { 3, 4 }, lists);

			gui.SelectSingleNode("FIELD_B").Attributes.RemoveAll();
			// With the NA mark gone and no autocorrect, the write passes.
			Assert.True(handler.CheckAndCorrectArchive(gui, false, QUASADEXAppHandler.OperationType.WRITE));

			inRange = false;
			// Out of range, a read only returns false, while a write throws 1226.
			Assert.False(handler.CheckAndCorrectArchive(gui, false, QUASADEXAppHandler.OperationType.READ));
			CCustomException error = Assert.Throws<CCustomException>(() => handler.CheckAndCorrectArchive(gui, false, QUASADEXAppHandler.OperationType.WRITE));
			Assert.Equal(1226u, error.ErrorID);
		}
	}
}
