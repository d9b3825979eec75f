/// <summary>
/// Enumerates two font choices: ArialCyr is 0, CCBellyLaugh is 1.
/// </summary>
public enum FontTypes
    {
        ArialCyr,
        CCBellyLaugh
    }; 
