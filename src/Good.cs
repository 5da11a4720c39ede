using System;

/// <summary>
/// A store product: its id for the store and its price in dollars.
/// </summary>
[Serializable]
public class Good
{
    public string id;
    public double price;
}
