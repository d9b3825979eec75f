/// <summary>
/// Lists five pop-up kinds, valued 0 through 4 in declared order.
/// </summary>
public enum PopUpTypes
    {
        Notification,
        Decision,
        Input,
        Progress,
        Hover
    };
