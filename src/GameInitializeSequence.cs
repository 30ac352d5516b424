/*
 * Steps through a chain of initialization entries linked by nextEntry. Each MoveNext call either
 * keeps the current unfinished entry or advances to the next one once IsDone reports true.
 * Enumeration ends when the chain runs out.
 */
using System.Collections;

public class GameInitialzeEnum : IEnumerator
{
    GameInitializeEntryBase currentEntry;
    GameInitializeEntryBase intialEntry;

    public GameInitialzeEnum(GameInitializeEntryBase initialEntry)
    {
        intialEntry = initialEntry;
    }

    object IEnumerator.Current
    {
        get
        {
            return Current;
        }
    }

    public bool MoveNext()
    {

        // The first MoveNext only yields the initial entry. No IsDone check happens until the next
        // call.
        if (currentEntry == null)
        {
            currentEntry = intialEntry;
            return true;
        }

        if (currentEntry.IsDone())
        {
            currentEntry = currentEntry.nextEntry;
        }
        else
        {
            // An entry that is not done is kept as Current and has its Reset called on each
            // MoveNext.
            currentEntry.Reset();
        }

        if (currentEntry == null)
        {
            return false;
        }

        return true;
    }

    public void Reset()
    {
        currentEntry = null;
    }

    public GameInitializeEntryBase Current
    {
        get
        {
            return currentEntry;
        }
    }
}

//게임 초기 Enum clas
public class GameInitializeSequence : IEnumerable
{
    GameInitializeEntryBase initialEntry;
    public GameInitializeSequence(GameInitializeEntryBase initialEntry)
    {
        this.initialEntry = initialEntry;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Each call starts a new enumerator at the initial entry, so separate enumerations do not
    /// share progress.
    /// </summary>
    public GameInitialzeEnum GetEnumerator()
    {
        return new GameInitialzeEnum(initialEntry);
    }
}
