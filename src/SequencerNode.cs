/*
 * Base of every sequencer node. It holds named input and output connectors in tables and the rule
 * for switching a node on. TriggerOutput marks each connected input as activated and enables the
 * input's owner once CanBeActivated holds. By default that needs all inputs activated. Unity then
 * runs the owner's Start.
 */
using UnityEngine;
using System.Collections;

public abstract class SequencerNode : MonoBehaviour {
    public SequencerNode () {
		inputs = new Hashtable();
		outputs = new Hashtable();
    }

    public virtual void SetParameters (System.Collections.Hashtable parameters) {

    }

    public SequencerConnector AddInputConnector (string connectorName) {
        SequencerConnector connector = new SequencerConnector ();
        connector.name = connectorName;
        connector.owner = this;
        inputs[connectorName] = connector;
        return connector;
    }

    public SequencerConnector AddOutputConnector (string connectorName) {
        SequencerConnector connector = new SequencerConnector ();
        connector.name = connectorName;
        connector.owner = this;
        outputs[connectorName] = connector;
        return connector;
    }

    /// <summary>
    /// A node with no inputs passes, since the loop has nothing to reject.
    /// </summary>
    protected virtual bool CanBeActivated () {
        foreach (SequencerConnector connector in this.inputs.Values) {
            if (! connector.activated) {
                return false;
            }
        }

        return true;
    }

    protected void ActivateNodeIfNecessary (SequencerNode node) {
        if (! node.enabled) {
            // We don't need to check if this node is already activated,
            // because once we get here the node has been disabled and can't
            // possibly pass the test of being able to be activated again
            if (node.CanBeActivated()) {
                node.enabled = true;
            }
        }
    }

    protected void TriggerOutput (string outputConnectorName) {
        SequencerConnector outputConnector = (SequencerConnector) outputs[outputConnectorName];
        // Firing an output that nothing is wired to does nothing.
        if (outputConnector == null) {
            return;
        }
        foreach (SequencerConnector connector in outputConnector.connectedTo) {
            // The flag is never reset, so later checks always count this input as satisfied.
            connector.activated = true;
            ActivateNodeIfNecessary (connector.owner);
        }
    }

    public Hashtable inputs;
    public Hashtable outputs;
}
