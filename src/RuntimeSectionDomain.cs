/*
 * Runtime section: a name and the ordered levels that LevelDataDao indexes by level number.
 */
using System.Collections.Generic;

public class RuntimeSectionDomain
{
    public string sectionName;
    public List<GameLevel> lvs = new List<GameLevel>();
}
