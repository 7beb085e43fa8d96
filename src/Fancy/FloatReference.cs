/*
 * A float that is either its own ConstantValue or, once UseConstant is cleared, the Value of a
 * shared FloatVariable asset.
 */
using System;

namespace Fancy
{
    [Serializable]
    public class FloatReference
    {
        public bool UseConstant = true;
        public float ConstantValue;
        public FloatVariable Variable;

        public float Value
        {
            get { return UseConstant ? ConstantValue : Variable.Value; }
        }
    }
}
