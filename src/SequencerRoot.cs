using UnityEngine;

/// <summary>
/// Entry node; fires start once when the graph enables it.
/// </summary>
public class SequencerRoot : SequencerNode {
    void Start () {
        TriggerOutput ("start");
    }

    // Update is called once per frame
    void Update () {

    }
}
