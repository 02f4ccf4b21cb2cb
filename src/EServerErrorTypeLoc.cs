/// <summary>
/// The localised message of a server error code; the localisation keys are the code names
/// (EServerErrorType.GetString), such as "eGS_LessMoney_Gold".
/// </summary>
public class EServerErrorTypeLoc
{
    public static string GetLocalizedString(EServerErrorType error)
    {
        return StringLoc.Loc(error.GetString());
    }
}
