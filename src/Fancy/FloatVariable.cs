/*
 * A float held in an asset so several objects can share it.
 */
using UnityEngine;

namespace Fancy
{
    [CreateAssetMenu(menuName = "Fancy/Float")]
    public class FloatVariable : ScriptableObject
    {
        public float Value;
    }
}
