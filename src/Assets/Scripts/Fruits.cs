/*
 * Plain Unity-serializable record holding an integer id and sell price.
 */
using UnityEngine;

[System.Serializable]
public class Fruits 
{
    [SerializeField] public int id;
    [SerializeField] public int sellPrice;

   
}
