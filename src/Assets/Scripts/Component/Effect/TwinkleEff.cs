/*
 * Declares an empty MonoBehaviour; attaching it adds no behaviour.
 */
using UnityEngine;

namespace Assets.Scripts.Component.Effect
{
    public class TwinkleEff : MonoBehaviour
    {
    }
}
