/*
 * Adds no behaviour, since Start and Update have empty bodies.
 */
using UnityEngine;

public class JalienColourManipulator : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        
    }
}
