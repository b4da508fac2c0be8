using System;
using System.Collections.Generic;

/// <summary>
/// Builds generic missions for known customers, their message made of the sentence parts of the
/// scenario database.
/// </summary>
public class ProceduralGenericMissionGenerator
{
    public ProceduralGenericMissionGenerator()
    {
    }

    /// <summary>
    /// A generic mission of this customer for the player's current session.
    /// </summary>
    public AMission GenerateMission(int missionID, int customerID)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// The customer message made of these sentence parts, in the current database's language.
    /// </summary>
    public string GenerateSentence(List<int> partIDs)
    {
        throw new NotImplementedException();
    }
}
