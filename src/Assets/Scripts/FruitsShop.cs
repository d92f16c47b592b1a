/*
 * Holds no fields or members; it is only marked serializable.
 */
using System;

[Serializable]
public class FruitsShop
{
}
