/*
 * Runtime chapter: its Chapter data plus the ordered sections that LevelDataDao indexes by section
 * number.
 */
using System.Collections.Generic;

public class RuntimeChapterDomain
{
    public Chapter chapter;
    public List<RuntimeSectionDomain> sections = new List<RuntimeSectionDomain>();
}
