namespace CodeObjects.DataStructures
{
    /// <summary>
    /// The digits of a BigInteger. Nothing reads them yet, so it has no members.
    /// </summary>
    public class DigitsArray
    {
    }
}
