/*
 * A node that fires its "output" when started, and is enabled as soon as any one of its inputs is
 * activated.
 */
using UnityEngine;

public class SequencerOr : SequencerNode {
    void Start () {
        TriggerOutput ("output");
    }

    // Update is called once per frame
    void Update () {

    }

    protected override bool CanBeActivated () {
        foreach (SequencerConnector connector in this.inputs.Values) {
            if (connector.activated) {
                return true;
            }
        }

        return false;
    }
}
