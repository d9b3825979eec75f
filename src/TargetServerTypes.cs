/// <summary>
/// Two target servers: Test has the value 0 and Live has the value 1.
/// </summary>
public enum TargetServerTypes
{
    Test,
    Live
};
