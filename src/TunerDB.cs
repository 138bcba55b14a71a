/*
 * Serializable containers for a tuner setup: a TunerDB carries a version, a name and a list of
 * ABSet variants, each with one GlobalParameters block and a list of StageParameters entries.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GlobalParameters
{
    public int value1;

    public int value2;
}

[Serializable]
public class StageParameters
{
    public int value1;

    public int value2;

    public int value3;
}

[Serializable]
public class TunerDB
{
    public string tunerVersion;

    public string tunerName;

    public List<ABSet> ABSet;
}

[Serializable]
public class ABSet
{
    public string name;

    public string difficultyLevel;

    public string description;

    public GlobalParameters GlobalParameters;

    public List<StageParameters> StageParameters;
}
