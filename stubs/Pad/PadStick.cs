// Stand-in for the battle's on-screen pad, a UI asset whose script is not part of src/. It writes the
// project's Fancy.Vector2Variable, so the host builds it (host/Host.csproj), not stubs/Stubs.csproj.
using Fancy;
using UnityEngine;

/// <summary>A finger held on the pad writes the shared PadInputValue that PlayerPadController reads; `tap PadStick.Hold 1 0`.</summary>
public class PadStick : MonoBehaviour
{
    public Vector2Variable value;

    public void Hold(float x, float y)
    {
        value.Value = new Vector2(x, y);
    }

    public void Release()
    {
        value.Value = Vector2.zero;
    }
}
