using CodeObjects.DataStructures;
using TMPro;
using UnityEngine;

/// <summary>
/// Holds its value as a DigitsArray.
/// </summary>
public class BigInteger
{
    DigitsArray m_digits;
}

public class DataEntryController
{
    #region Max/Min Input Variables

    /// <summary>
    /// Lower and upper bounds for numeric input.
    /// </summary>
    BigInteger Min;
    BigInteger Max;

    //Lets the user Choose a List of Rules situated within your Data Entry Controller Script!
    public enum InputRules { Letters, Spaces, Numbers, IsPassword, Punctuation }
    /// <summary>
    /// Rules applied to text typed into inputField.
    /// </summary>
    private InputRules[] rules;

    //Maximum Input Length
    private int maxLength;

    //The Input Field
    [SerializeField]
    private TMP_InputField inputField;

    //Default Value Incase Something goes wrong
    private string defaultValue;
    #endregion
}
