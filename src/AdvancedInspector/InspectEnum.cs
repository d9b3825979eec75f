/*
 * Declares a byte-backed enum and an Inspect-attributed enum of power-of-two values.
 */
namespace AdvancedInspector
{
    public enum ByteEnum : byte { One = 1, Two = 2, Three = 3 }

    [Inspect( true, true )]
    public enum MyEnum { FirstValue=0x01, SecondValue = 0x02, ThirdValue = 0x04, ForthValue = 0x08 }
}
