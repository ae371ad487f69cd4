/*
 * A MonoBehaviour whose Start and Update have empty bodies.
 */
using System.Xml.Serialization;
using UnityEngine;


public class AutoSizeMenu : MonoBehaviour 
{
    #region Properties

    #endregion Properties

    void Start()
    {
    }

    void Update() 
    {
    }
}
