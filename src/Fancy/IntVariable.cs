/*
 * An int held in an asset so objects can share it; SetValue replaces it and ApplyChange adds a
 * signed amount.
 */
using UnityEngine;

namespace Fancy
{
    [CreateAssetMenu(menuName = "Fancy/Int")]
    public class IntVariable : ScriptableObject
    {
        public int Value;

        public void SetValue(int value)
        {
            Value = value;
        }

        public void ApplyChange(int amount)
        {
            Value += amount;
        }
    }
}
