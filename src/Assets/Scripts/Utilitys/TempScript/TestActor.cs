/*
 * Renderers the equipment test swaps by index: 0 weapon, 1 armor, 2 horse.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestActor : MonoBehaviour
{
    public List<Renderer> meshRenderers;
}
