/*
 * Gates added features behind license checks and checks XML field data against them.
 * SetActiveFeatures asks the license manager about each flag name and keeps the passing flags in a
 * static set. ActivateFeature repeats that and, when the set changes, has every registered handler
 * drop cached fields. Each handler is built from a range root and an availability root, finds per
 * feature which field tags to check, and shares that table with any handler built from the same
 * two roots. CheckAndCorrectArchive runs host-supplied delegates over a data tree and either
 * repairs fields or throws a mapped error.
 */
using System.Xml;
using System.Resources;
using System;
using SfcLicenseManager;
using System.Collections;
using System.Collections.Generic;
using custom_exception;
using System.Diagnostics;

namespace QUASADEXAppFeatures
{
    public class QUASADEXAppHandler
    {
        /// <summary>
        /// FeatureEnum describes the APP features now supported by QUASADEX to provide value added functions
        /// It is a licensed feature based, enabled state is detected in running time.
        /// </summary>
        [Flags]
        public enum FeatureEnum
        {
            NONE    = 0x0000,
            /// <summary>
            /// ALL equals the highest single flag, so loops that shift from 0x01 up to ALL cover
            /// every real feature. A new flag needs ALL raised to match. Declared before that
            /// flag, since a value shared by two names formats as the one declared last.
            /// </summary>
            ALL     = 0x0001,
            /// <summary>
            /// The name this value formats to is both the license key passed to CheckAppFeature and
            /// the text matched inside QUASADEX elements of the XML.
            /// </summary>
            EM_APP_FLTMGT = 0x0001,  //EM Flt Mgr
        }

        /// <summary>
        /// Only RANGE and AVAIL get lists in CheckTypeFieldPair, so indexing one by ARCHIVE or
        /// OTHER yields null.
        /// </summary>
        public enum CheckType
        {
            RANGE   = 0,
            AVAIL   = 1,
            ARCHIVE = 2,
            OTHER   = 3,
        }

        /// <summary>
        /// Selects the error ID in PromptMessage; SetErrorIDList maps only WRITE, and only for
        /// EM_APP_FLTMGT.
        /// </summary>
        public enum OperationType
        {
            READ,
            WRITE,
            OPEN,
            REGISTER_QUASADEX,
            CREATE,
        }

        /// <summary>
        /// Ordered list of field tag names in which TryToAdd keeps each name once.
        /// </summary>
        internal class ItemList
        {
            public List<string> Items;
            public ItemList()
            {
                Items = new List<string>();
            }

            /// <summary>
            /// Returns a new array on each read, so RemoveFromCacheHandler receives a snapshot that
            /// later changes to Items do not touch.
            /// </summary>
            public string[] ItemsStringArray
            {
                get {
                    string[] tmpArr = new string[Items.Count];
                    Items.CopyTo(tmpArr);
                    return tmpArr;
                }

            }
            /// <summary>
            /// Contains scans the whole list, so adding n names costs O(n²); a repeated name keeps
            /// the position of its first occurrence.
            /// </summary>
            public void TryToAdd(string item)
            {
                if (!Items.Contains(item))
                {
                    Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Holds the tag lists for one feature, keyed by check type.
        /// </summary>
        internal class CheckTypeFieldPair
        {
            Dictionary<CheckType, ItemList> items;

            public CheckTypeFieldPair()
            {
                items = new Dictionary<CheckType, ItemList>();
                items.Add(CheckType.AVAIL, new ItemList());
                items.Add(CheckType.RANGE, new ItemList());
            }

            /// <summary>
            /// Returns null rather than throwing for a type with no list; every caller here indexes
            /// only RANGE or AVAIL.
            /// </summary>
            public ItemList this[CheckType checkType]
            {
                get {
                    if (items.ContainsKey(checkType))
                    {
                        return items[checkType];
                    } else
                    {
                        return null;
                    }
                    
                }
            }
        }

        /// <summary>
        /// Static registry of constructed handlers, walked by ActivateFeature and scanned by
        /// SetNeedToCheckFieldList to share tables.
        /// </summary>
        static List<QUASADEXAppHandler> quasadexAppHandlers;

        /// <summary>
        /// Together with AvailXmlRoot, this is the key for sharing fieldChecking; XmlElement.Equals
        /// is reference equality, so only the same element objects match.
        /// </summary>
        internal XmlElement RangeXmlRoot;

        internal XmlElement AvailXmlRoot;

        /// <summary>
        /// Registration comes before SetNeedToCheckFieldList because that method scans
        /// quasadexAppHandlers, including this instance, to reuse an existing table.
        /// </summary>
        public QUASADEXAppHandler(XmlElement rangeXmlRoot, XmlElement availXmlRoot)
        {
            if (quasadexAppHandlers == null)
            {
                quasadexAppHandlers = new List<QUASADEXAppHandler>();
            }
            quasadexAppHandlers.Add(this);
            this.RangeXmlRoot = rangeXmlRoot;
            this.AvailXmlRoot = availXmlRoot;
            SetNeedToCheckFieldList(rangeXmlRoot, availXmlRoot);
            // Fills the static error map on the first construction only.
            SetErrorIDList();
        }
        /// <summary>
        /// destructor
        /// </summary>
        ~QUASADEXAppHandler()
        {
            quasadexAppHandlers.Remove(this);
        }

        private static string region = "NA";
   
        /// <summary>
        /// Region
        /// </summary>
        public static string Region
        {
            get { return QUASADEXAppHandler.region; }
            // Null or empty resets the value to "NA", so Region never returns null or empty, and
            // GetRegionFeatureFilter always has a value to switch on.
            set {
                if (string.IsNullOrEmpty(value))
                {
                    QUASADEXAppHandler.region = "NA"; 
                }
                else
                {
                    QUASADEXAppHandler.region = value;
                }
                
            }
        }

        /// <summary>
        /// FeatureEnum current active flags
        /// </summary>
        private static FeatureEnum _activeFeature;

        /// <summary>
        /// Read-only outside the class; SetActiveFeatures is the only writer of _activeFeature.
        /// </summary>
        public static FeatureEnum ActiveFeature
        {
            get { return QUASADEXAppHandler._activeFeature; }
        }

        /// <summary>
        /// With EM_APP_FLTMGT active this yields {"EM_APP_FLTMGT"}; with NONE active it yields an
        /// empty array.
        /// </summary>
        public static string[] ActiveFeatureString
        {
            get { return QUASADEXAppHandler.CvtFeatureToStrings(QUASADEXAppHandler._activeFeature); }
        }

        /// <summary>
        /// Maps each flag name to its value, NONE included; it is built once and its keys drive
        /// license queries, XPath building and validation loops.
        /// </summary>
        static Dictionary<string, FeatureEnum> FeatureList;

        private static void SetFeatureList()
        {
            // Guard so the table is built once, whichever of the constructor or SetActiveFeatures
            // reaches it first.
            if (FeatureList != null) { return; }
            FeatureList = new Dictionary<string, FeatureEnum>();
            FeatureList.Add(FeatureEnum.NONE.ToString("G"), FeatureEnum.NONE);
            // i runs 1, 2, 4, … up to (int)ALL; with ALL at 0x0001 the loop runs once, so the keys
            // are "NONE" and "EM_APP_FLTMGT".
            for (int i = 0x01; i <= (int)FeatureEnum.ALL; i <<= 1)
            {
                FeatureEnum current = (FeatureEnum)i;
                FeatureList.Add(current.ToString("G"), current);
            }
        }

        /// <summary>
        /// Rebuilds the active set from scratch: every key, NONE included, goes to CheckAppFeature
        /// with version "1.0", and each accepted one is ORed in.
        /// </summary>
        public static void SetActiveFeatures()
        {
            // Clearing first means a license that no longer passes also loses its flag.
            _activeFeature = FeatureEnum.NONE;
            CLicenseManager cLicenseManager = new CLicenseManager();
            SetFeatureList();
            string version = "1.0";
            foreach (string license in FeatureList.Keys)
            {
                if (cLicenseManager.CheckAppFeature(license, version))
                {
                    _activeFeature |= FeatureList[license];
                }
            }
        }

        /// <summary>
        /// For "NA" and any unlisted region the result is {"EM_APP_FLTMGT"}; for "LA", "EMEA" and
        /// "AS" it is empty.
        /// </summary>
        public static List<string> GetRegionFeatureFilter()
        {
            List<string> result = new List<string>();
            switch (region)
            {
                case "LA":
                case "EMEA":
                case "AS":
                    break;
                case "NA":
                default:
                    result.Add(FeatureEnum.EM_APP_FLTMGT.ToString("G"));
                    break;
            }
            return result;
        }


        /// <summary>
        /// Host callbacks: ValidateRange judges one field value given its list IDs, ValidateAvail
        /// reports whether a tag is available, GetDefault receives a node to reset, PromptWarning
        /// takes an error ID, and RemoveFromCache drops named fields.
        /// </summary>
        public delegate bool ValidateRangeDelegate(string fieldID, string fieldValue, int listID, int listLetID, ref System.Xml.XmlDocument updNodes, ArrayList delItemsArray);
        public delegate bool ValidateAvailDelegate(string tagName, out ArrayList typeAttrib);
        public delegate void GetDefaultDelegate(ref System.Xml.XmlNode fieldNode);
        public delegate void PromptWarningDelegate(int errorID);
        public delegate void RemoveFromCacheDelegate(CheckType checkType, params string[] fields);

        /// <summary>
        /// Per-instance callbacks that CheckAndCorrectArchive skips when null; ActivateFeature
        /// invokes RemoveFromCacheHandler on every registered handler.
        /// </summary>
        public ValidateRangeDelegate ValidateRangeHandler;
        public ValidateAvailDelegate ValidateAvailHandler;
        public GetDefaultDelegate GetDefaultHandler;
        /// <summary>
        /// Static, so one warning callback serves every handler.
        /// </summary>
        public static PromptWarningDelegate PromptWarningHandler;
        public RemoveFromCacheDelegate RemoveFromCacheHandler;

        /// <summary>
        /// Feature to tag lists; the same dictionary object may be held by several handlers built
        /// over the same roots.
        /// </summary>
        internal Dictionary<FeatureEnum, CheckTypeFieldPair> fieldChecking;
        /// <summary>
        /// Feature, then operation, to the HRESULT that PromptMessage raises.
        /// </summary>
        private static Dictionary<FeatureEnum, Dictionary<OperationType, CCustomException.HRESULT>> ErrorIDList;

        /// <summary>
        /// Either adopts the table of an earlier handler with the same two roots, or builds one by
        /// querying both roots for each feature except NONE.
        /// </summary>
        private void SetNeedToCheckFieldList(XmlElement rangeXmlRoot, XmlElement availXmlRoot)
        {
            foreach (QUASADEXAppHandler item in quasadexAppHandlers)
            {
                // A match makes both handlers hold one dictionary, so whatever one handler sees in
                // it, the other sees too.
                if (item != this 
                    && item.fieldChecking != null 
                    && item.RangeXmlRoot.Equals(rangeXmlRoot)
                    && item.AvailXmlRoot.Equals(availXmlRoot)) {
                        fieldChecking = item.fieldChecking;
                        return;
                }
            }
            fieldChecking = new Dictionary<FeatureEnum, CheckTypeFieldPair>();
            string xpath = string.Empty;
            // Makes sure FeatureList exists before its keys are read, even if SetActiveFeatures
            // has never run.
            SetFeatureList();
            foreach (string featureStr in FeatureList.Keys)
            {
                FeatureEnum feature = FeatureList[featureStr];
                // NONE gets no entry, so fieldChecking[FeatureEnum.NONE] would throw
                // KeyNotFoundException; callers skip NONE for that reason.
                if (feature != FeatureEnum.NONE)
                {
                    fieldChecking.Add(feature, new CheckTypeFieldPair());
                    // The XPath selects each element that has a RANGE_DEFAULT child whose QUASADEX text
                    // equals the feature name. The parent element's tag name becomes a field to
                    // check.
                    xpath = "//RANGE_DEFAULT[QUASADEX='" + featureStr + "']/parent::*";
                    // An XPath starting with // searches the whole document that owns
                    // rangeXmlRoot, not only the root's own subtree.
                    XmlNodeList xmlNodeList = rangeXmlRoot.SelectNodes(xpath);
                    foreach (XmlNode node in xmlNodeList)
                    {
                        fieldChecking[feature][CheckType.RANGE].TryToAdd(node.Name);
                    }
                    // Same lookup under VALID elements:
                    // <Foo><VALID><QUASADEX>EM_APP_FLTMGT</QUASADEX></VALID></Foo> adds "Foo" to
                    // the AVAIL list.
                    xpath = "//VALID[QUASADEX='" + featureStr + "']/parent::*";
                    xmlNodeList = availXmlRoot.SelectNodes(xpath);
                    foreach (XmlNode node in xmlNodeList)
                    {
                        fieldChecking[feature][CheckType.AVAIL].TryToAdd(node.Name);
                    }
                }
            }
        }

        private static void SetErrorIDList()
        {
            if (ErrorIDList != null) { return; }
            ErrorIDList = new Dictionary<FeatureEnum, Dictionary<OperationType, CCustomException.HRESULT>>();
            ErrorIDList.Add(FeatureEnum.EM_APP_FLTMGT, new Dictionary<OperationType, CCustomException.HRESULT>());
            // EM_APP_FLTMGT on WRITE maps to 1226; every other operation has no entry.
            ErrorIDList[FeatureEnum.EM_APP_FLTMGT].Add(OperationType.WRITE, (CCustomException.HRESULT)1226);
        }

        /// <summary>
        /// Re-reads licenses and returns false when the active set is unchanged; otherwise it
        /// purges the affected fields from every handler's cache and returns true.
        /// </summary>
        public static bool ActivateFeature()
        {
            bool result = true;
            FeatureEnum oldFeature = _activeFeature;
            SetActiveFeatures();
            FeatureEnum newFeature = _activeFeature;
            // With one flag, granting gives 1 - 0 = 1 and revoking gives 0 - 1 = -1; -1 has every
            // bit set, so the test below also matches a revoked flag.
            FeatureEnum changedFeature = (FeatureEnum)((int)newFeature-(int)oldFeature);
            if (changedFeature == 0)
            {
                result = false;
            }
            // A null registry means no handler has been constructed, so there is nothing to purge.
            if (result && quasadexAppHandlers != null)
            {
                foreach (FeatureEnum item in FeatureList.Values)
                {
                    // Skipping 0 avoids NONE, which has no fieldChecking entry.
                    if (item != 0 && ((int)item & (int)changedFeature) > 0)
                    {
                        foreach (QUASADEXAppHandler quasadexApp in quasadexAppHandlers)
                        {
                            // Each handler receives both its AVAIL and its RANGE tag names for the
                            // changed feature.
                            quasadexApp.RemoveFromCacheHandler.Invoke(CheckType.AVAIL, quasadexApp.fieldChecking[item][CheckType.AVAIL].ItemsStringArray);
                            quasadexApp.RemoveFromCacheHandler.Invoke(CheckType.RANGE, quasadexApp.fieldChecking[item][CheckType.RANGE].ItemsStringArray);
                        }
                    }
                }
            }
            return result;
        }

        private static string[] CvtFeatureToStrings(FeatureEnum feature)
        {
            string[] result = new string[] { };
            // ALL and EM_APP_FLTMGT share 0x0001, so an active set of that value takes the ALL
            // branch.
            switch (feature)
            {
                case FeatureEnum.ALL:
                    List<string> tmplist = new List<string>();
                    // The loop includes the ALL value itself. With ALL at 0x0001 it yields the
                    // single name "EM_APP_FLTMGT".
                    for (int i = 0x01; i <= (int)FeatureEnum.ALL; i <<= 1)
                    {
                        tmplist.Add(((FeatureEnum)i).ToString("G"));
                    }
                    result = new string[tmplist.Count];
                    tmplist.CopyTo(result);
                    break;
                case FeatureEnum.NONE:
                    break;
                default:
                    // For a combination, "G" formatting joins names with ", ", so every name after
                    // the first keeps a leading space after Split.
                    result = feature.ToString("G").Split(',');
                    break;
            }
            return result;
        }

        /// <summary>
        /// Unknown names throw inside the loop and are swallowed, so they add nothing:
        /// {"EM_APP_FLTMGT", "X"} gives 0x0001, and null or empty gives NONE.
        /// </summary>
        private static FeatureEnum CvtFeatureToEnum(List<string> features)
        {
            FeatureEnum result = FeatureEnum.NONE;
            if (features != null && features.Count > 0)
            {
                foreach (string str in features)
                {
                    try
                    {
                        result |= FeatureList[str];
                    }
                    catch { };
                }
            }
            return result;
        }

 
       /// <summary>
       /// Check if FeatureEnum flags match the required
       /// </summary>
       /// <param name="featureNodeList"> required features as xml nodes </param>
       /// <param name="exactMatch"> true = exact match, false = partial match </param>
       /// <returns>true if conditions satisfied</returns>
        public bool ValidateFeature(XmlNodeList featureNodeList, bool exactMatch)
        {
            // So with EM_APP_FLTMGT active, an empty node list fails.
            if (featureNodeList.Count == 0)
            {
                // no license is required
                return (FeatureEnum.NONE == _activeFeature);
            }

            List<string> list4Actives = new List<string>();
            List<string> list4Inactives = new List<string>();
            foreach(XmlNode featureNode in featureNodeList)
            {
                string str = featureNode.InnerText;
                // A missing attribute, or any value except exactly "false", marks the feature as
                // required; the match is case-sensitive, so "False" counts as required.
                if (featureNode.Attributes["active"] == null) {
                    list4Actives.Add(str);
                }else{
                    switch (featureNode.Attributes["active"].Value) {
                        case "true":
                            list4Actives.Add(str);
                            break;
                        case "false":
                            list4Inactives.Add(str);
                            break;
                        default:
                            list4Actives.Add(str);
                            break;
                    }
                }
            }
            FeatureEnum Actives = CvtFeatureToEnum(list4Actives);
            FeatureEnum InActives = CvtFeatureToEnum(list4Inactives);
            // Both conditions must hold; an empty side becomes NONE and passes on its own.
            return ValidateFeature(Actives, exactMatch, true) && ValidateFeature(InActives, exactMatch, false);
        }

        /// <summary>
        /// Four modes. Exact and required: the active set equals the feature set. Exact and
        /// forbidden: the active set equals the complement within ALL, which for feature 1 means
        /// NONE. Partial and required: every requested flag is active. Partial and forbidden: none
        /// of them is active.
        /// </summary>
        private bool ValidateFeature(FeatureEnum feature, bool exactMatch, bool needActive)
        {
            if (feature == FeatureEnum.NONE)
            {
                return true;
            }
            bool val = false;
            if (exactMatch)
            {
                if (needActive)
                {
                    val = (feature == _activeFeature);
                }
                else
                {
                    val = ((~feature & FeatureEnum.ALL) == _activeFeature);
                }
            }
            else
            {
                if (needActive)
                { /* or operation */
                    val = ((feature & _activeFeature) == feature);
                }
                else
                { /* and operation */
                    val = ((feature & _activeFeature) == 0);
                }
            }
            return val;
        }
        
        /// <summary>
        /// For each feature except NONE, runs an AVAIL pass and then a RANGE pass over guiData and
        /// ORs failing features into invalidFeature; returns true only if nothing failed, after
        /// letting PromptMessage react.
        /// </summary>
        public bool CheckAndCorrectArchive(XmlNode guiData, bool needAutocorrect, OperationType operationType)
        {
            bool allValid = true;
            string xpath = string.Empty;
            ArrayList typeAttrib = new ArrayList();
            FeatureEnum invalidFeature = FeatureEnum.NONE;
            foreach(FeatureEnum featureItem in FeatureList.Values) {
                if(featureItem != FeatureEnum.NONE) {
                    bool featureNoError = true;
                    if (ValidateAvailHandler != null)
                    {
                        foreach (string tagNamePattern in fieldChecking[featureItem][CheckType.AVAIL].Items)
                        {
                            // When the handler reports the tag available, nodes marked
                            // Applicable='NA' count as errors; otherwise any node lacking that
                            // mark counts.
                            if (ValidateAvailHandler(tagNamePattern, out typeAttrib))
                            {
                                xpath = "//" + tagNamePattern + "[@Applicable='NA']";
                            }
                            else
                            {
                                xpath = "//" + tagNamePattern + "[not(@Applicable='NA')]";
                            }
                            // Because the path starts with //, it searches the whole document
                            // guiData belongs to.
                            XmlNodeList xmlNodes = guiData.SelectNodes(xpath);
                            if (xmlNodes.Count != 0)
                            {
                                featureNoError = false;
                                if (!needAutocorrect)
                                {
                                    // need not to go on
                                    break;
                                }
                                else
                                {
                                    // tmpNode is a local copy of the reference, so a node that
                                    // GetDefaultHandler assigns through ref is not written back
                                    // into xmlNodes.
                                    if (GetDefaultHandler != null)
                                    {
                                        foreach (XmlNode xmlNode in xmlNodes)
                                        {
                                            XmlNode tmpNode = xmlNode;
                                            GetDefaultHandler(ref tmpNode);
                                        }
                                    }
                                }
                            }
                            // Without autocorrect, the first mismatching tag ends the AVAIL pass
                            // for this feature.
                            if (!featureNoError && !needAutocorrect)
                            {
                                break;
                            }
                        }
                    }
                    if (ValidateRangeHandler != null)
                    {
                        foreach (string tagNamePattern in fieldChecking[featureItem][CheckType.RANGE].Items)
                        {
                            // Tags that the availability callback reports unavailable skip the
                            // range check.
                            if (ValidateAvailHandler != null && !ValidateAvailHandler(tagNamePattern, out typeAttrib))
                            {
                                continue;
                            }
                            xpath = "//" + tagNamePattern;
                            XmlNodeList xmlNodes = guiData.SelectNodes(xpath);
                            foreach (XmlNode xmlNode in xmlNodes)
                            {
                                // Each matched node needs a numeric ListID attribute: a missing
                                // one throws NullReferenceException, and non-numeric text makes
                                // Convert.ToInt32 throw.
                                int listID = Convert.ToInt32(xmlNode.Attributes["ListID"].Value);
                                int listLetID;
                                if (xmlNode.Attributes["ListLetID"]!=null) {
                                    listLetID = Convert.ToInt32(xmlNode.Attributes["ListLetID"].Value);
                                }else{
                                    // -1 is passed when the node has no ListLetID.
                                    listLetID = -1;
                                }
                                string fieldValue = xmlNode.InnerText;
                                XmlDocument updNodes = null;
                                ArrayList deltItemsArray = new ArrayList();
                                if (!ValidateRangeHandler(tagNamePattern, fieldValue, listID, listLetID, ref updNodes, deltItemsArray))
                                {
                                    featureNoError = false;
                                    if (!needAutocorrect)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        if (GetDefaultHandler != null)
                                        {
                                            XmlNode tmpNode = xmlNode;
                                            GetDefaultHandler(ref tmpNode);
                                        }
                                    }
                                }
                            }
                            // featureNoError carries over from the AVAIL pass, so after an earlier
                            // AVAIL failure without autocorrect this loop stops after its first
                            // tag.
                            if (!featureNoError && !needAutocorrect)
                            {
                                break;
                            }
                        }
                    }
                    if (!featureNoError) 
                    {
                        allValid = false;
                        invalidFeature |= featureItem;
                    }
                }
            }
            if (!allValid)
            {
                // Runs only on failure and may throw instead of letting the method return false.
                PromptMessage(invalidFeature, needAutocorrect, operationType);
            }
            return allValid;
        }

        /// <summary>
        /// With needAutocorrect it returns without raising anything. Otherwise the first fully
        /// invalid feature with an entry for operationType supplies the code, and that code is
        /// thrown.
        /// </summary>
        private void PromptMessage(FeatureEnum invalidFeature, bool needAutocorrect, OperationType operationType)
        {
            int errorID = 0;
            if (needAutocorrect)
            {
                if (errorID > 0 && PromptWarningHandler != null)
                {
                    PromptWarningHandler(errorID);
                }
                return;
            }
            foreach (QUASADEXAppHandler.FeatureEnum item in FeatureList.Values)
            {
                if (item != 0 && (((item & invalidFeature) == item)))
                {
                    try
                    {
                        // Missing entries throw KeyNotFoundException, which is swallowed:
                        // EM_APP_FLTMGT on WRITE gives 1226, while on READ errorID stays 0 and
                        // nothing is thrown.
                        errorID = (int)ErrorIDList[item][operationType];
                        break;
                    }
                    catch {};
                }
            }
            if(errorID > 0)
            {
                // The exception carries the error ID, a source label, this type's name with ",
                // PromptMessage", and the current stack trace.
                CCustomException customException = new
                    CCustomException((uint)errorID, "Codeplug Services",
                        this.GetType().ToString() + ", PromptMessage",
                        Environment.StackTrace);
                throw customException;
            }
        }
    }
}
