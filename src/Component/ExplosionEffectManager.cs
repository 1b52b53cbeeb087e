/*
 * Uses SpineEffectBase unchanged; no Init override sets its AnimName.
 */
using UnityEngine;

namespace SelvaTec.Component
{
    public class ExplosionEffectManager : SpineEffectBase
    {
    }
}
