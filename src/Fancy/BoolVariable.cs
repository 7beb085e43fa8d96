/*
 * ScriptableObject asset holding one bool, created from the asset menu so that several components
 * can read and set the same value.
 */
using UnityEngine;

namespace Fancy
{
    [CreateAssetMenu(menuName = "Fancy/Bool")]
    public class BoolVariable : ScriptableObject
    {
        public bool Value;

        public void SetValue(bool value)
        {
            Value = value;
        }

        public void SetValue(BoolVariable value)
        {
            Value = value.Value;
        }
    }
}
