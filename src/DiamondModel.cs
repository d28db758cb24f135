/*
 * Serializable record of one diamond pack: names, product id, diamond count and cost text.
 */
using System;
using UnityEngine;

[Serializable]
public class DiamondModel
{
    public String name;
    public String productId;
    public double diamonds;
    public String diamondsName;
    public String cost;

    public DiamondModel() { }
}
