/*
 * Serializable value that holds either an inline bool or a shared BoolVariable asset, chosen by
 * UseConstant. The implicit conversion lets it stand wherever a bool is expected.
 */
using System;

namespace Fancy
{
    [Serializable]
    public class BoolReference
    {
        public bool UseConstant = true;
        public bool ConstantValue;
        public BoolVariable Variable;

        public BoolReference()
        { }

        public BoolReference(bool value)
        {
            UseConstant = true;
            ConstantValue = value;
        }

        public bool Value
        {
            // When UseConstant is false, Variable must be assigned.
            get { return UseConstant ? ConstantValue : Variable.Value; }
        }

        public static implicit operator bool(BoolReference reference)
        {
            return reference.Value;
        }
    }
}
