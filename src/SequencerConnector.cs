/// <summary>
/// One end of a sequencer link, owned by a node. connectTo adds a receiver to the fan-out list and
/// records this connector as the receiver's single source.
/// </summary>
public class SequencerConnector {
    public SequencerConnector () {
        connectedTo = new System.Collections.ArrayList ();
    }

    public void connectTo (SequencerConnector receiver) {
        receiver.connectedFrom = this;
        connectedTo.Add (receiver);
    }

    public bool activated;
    public string name;
    public SequencerNode owner;

    public SequencerConnector connectedFrom;
    public System.Collections.ArrayList connectedTo;
}
