/*
 * Carries two integer counts, app_count and dia_count, as one serializable reward record.
 */
using UnityEngine;
using System;
using SelvaTec.Common;
using SelvaTec.Save;

namespace SelvaTec.Api.SelriLix
{
    [System.Serializable]
    public class SelriLixReward
    {
        public int app_count;
        public int dia_count;
    }
}
