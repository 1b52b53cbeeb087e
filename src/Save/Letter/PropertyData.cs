using System;
using SelvaTec.Common;

namespace SelvaTec.Save.Letter
{
    /// <summary>
    /// One reward attached to a letter: its property type and count. For COSTUME and PET_COUPON
    /// rewards the count carries the armor or pet code instead of an amount.
    /// </summary>
    [Serializable]
    public class PropertyData
    {
        public CommonData.PROPERTY_CODE property_type;
        public int property_count;

        public PropertyData()
        {
        }

        public PropertyData(CommonData.PROPERTY_CODE code, int count)
        {
            property_type = code;
            property_count = count;
        }
    }
}
