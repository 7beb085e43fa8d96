/*
 * A Vector2 held in an asset so several objects can share it.
 */
using UnityEngine;

namespace Fancy
{
    [CreateAssetMenu(menuName = "Fancy/Vector2")]
    public class Vector2Variable : ScriptableObject
    {
        public Vector2 Value;
    }
}
