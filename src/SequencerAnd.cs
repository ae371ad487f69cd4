using UnityEngine;

/// <summary>
/// Fires its output on start; it is only enabled once every input connector has been activated.
/// </summary>
public class SequencerAnd : SequencerNode {

    void Start () {
        TriggerOutput ("output");
    }

    // Update is called once per frame
    void Update () {

    }
}
