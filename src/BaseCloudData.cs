using System;

/// <summary>
/// A named value row of a balance sheet.
/// </summary>
[Serializable]
public class BaseCloudData
{
    public string name;
    public int value;
}
