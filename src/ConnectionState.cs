/// <summary>
/// Models a connection lifecycle as four fixed instances compared by integer value. Transitions are
/// lock-free compare-and-swaps on a field the caller owns. TryBeginPending moves Initial to
/// Pending, and TryClose moves Open or Pending to Closed. Each returns false when the field already
/// holds a state the move should leave alone, and throws on any other outcome.
/// </summary>
internal sealed class ConnectionState
{
    // Fields
    private readonly int value;
    private readonly string name;

    // Methods
    private ConnectionState(int value, string name)
    {
        this.value = value;
        this.name = name;
    }

    public static readonly ConnectionState Initial = new ConnectionState(1, StringLookup.cqu(-1873699589));
    public static readonly ConnectionState Closed = new ConnectionState(2, StringLookup.cqu(-1873699603));
    public static readonly ConnectionState Open = new ConnectionState(3, StringLookup.cqu(-1873778184));
    public static readonly ConnectionState Pending = new ConnectionState(4, StringLookup.cqu(-1873699684));

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if ((object)this == obj)
        {
            return true;
        }
        ConnectionState other = obj as ConnectionState;
        if (other == null)
        {
            return false;
        }
        return other.value == this.value;
    }

    public static bool operator ==(ConnectionState left, ConnectionState right)
    {
        if ((object)left == null)
        {
            return ((object)right == null);
        }
        return left.Equals(right);
    }

    public static bool operator !=(ConnectionState left, ConnectionState right)
    {
        return !(left == right);
    }

    public override int GetHashCode()
    {
        return this.value;
    }

    public override string ToString()
    {
        return this.name;
    }

    public static bool TryClose(ref ConnectionState state)
    {
        // This swaps Open for Closed, and previous holds whatever the field contained, whether or
        // not the swap happened.
        ConnectionState previous = System.Threading.Interlocked.CompareExchange<ConnectionState>(ref state, ConnectionState.Closed, ConnectionState.Open);
        if ((previous == ConnectionState.Closed) || (previous == ConnectionState.Initial))
        {
            return false;
        }
        // This re-reads the shared field and returns true when it now holds Closed.
        if (state == ConnectionState.Closed)
        {
            return true;
        }
        // The code gets here when the field was Pending. For example, Pending becomes Closed and
        // the check below returns true.
        previous = System.Threading.Interlocked.CompareExchange<ConnectionState>(ref state, ConnectionState.Closed, ConnectionState.Pending);
        if ((previous == ConnectionState.Closed) || (previous == ConnectionState.Initial))
        {
            return false;
        }
        if (state == ConnectionState.Closed)
        {
            return true;
        }
        // The code gets here when neither swap left the field Closed, and the message reports the
        // previous and target states.
        throw new System.InvalidOperationException(string.Format(StringLookup.cqu(-1873699697), previous, ConnectionState.Closed));
    }

    public static bool TryBeginPending(ref ConnectionState state)
    {
        ConnectionState previous = System.Threading.Interlocked.CompareExchange<ConnectionState>(ref state, ConnectionState.Pending, ConnectionState.Initial);
        if ((previous == ConnectionState.Pending) || (previous == ConnectionState.Open))
        {
            return false;
        }
        // Initial was swapped to Pending here. A field found Closed stays Closed and falls through
        // to the throw.
        if (state == ConnectionState.Pending)
        {
            return true;
        }
        throw new System.InvalidOperationException(string.Format(StringLookup.cqu(-1873699697), previous, ConnectionState.Pending));
    }
}
