/*
 * Holds one mailbox letter as received, with its dates kept as strings and an optional list of
 * property rewards. The read-only properties report on the first reward entry and on the entry
 * count. They return NONE or 0 when the list is null or empty, and AddProperty creates the list on
 * first use.
 */
using System.Collections.Generic;
using SelvaTec.Common;

namespace SelvaTec.Save.Letter
{
    [System.Serializable]
    public class LetterData
    {
        public int idx;
        public string title;
        public string contents;
        public string use_date_range;
        public string regist_date;
        public string update_date;
        public string start_date;
        public string end_date;
        public CommonData.LETTER_TYPE letter_type;
        public string reward_display;
        public string reward_content;
        public List<PropertyData> property;

        public CommonData.PROPERTY_CODE FirstProperty
        {
            get
            {
                var result = CommonData.PROPERTY_CODE.NONE;
                if(property != null  && property.Count > 0)
                {
                    result = property[0].property_type;
                }
                return result;
            }
        }

        public int FirstPropertyCount
        {
            get
            {
                var result = 0;
                if (property != null && property.Count > 0)
                {
                    result = property[0].property_count;
                }
                return result;
            }
        }

        public int PropertyTypeCount
        {
            get
            {
                var result = 0;
                // Counts entries, not distinct types, so two entries with the same code count as
                // 2.
                if (property != null)
                {
                    result = property.Count;
                }
                return result;
            }
        }

        public void AddProperty(CommonData.PROPERTY_CODE code, int count)
        {
            if (property == null)
                property = new List<PropertyData>();
            // Each call appends a new entry, even for a code already present.
            property.Add(new PropertyData(code, count));
        }

    }
}
