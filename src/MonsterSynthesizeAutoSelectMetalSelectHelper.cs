/// <summary>
/// Extension helpers for the metal select enum. toSavedId and convertFromSavedId are plain integer
/// casts, so the saved value is the enum's underlying number and round-trips unchanged.
/// getMessageId maps NONE, INCLUDE and ONLY to their message ids, and falls back to 2 for any other
/// value.
/// </summary>
public static class MonsterSynthesizeAutoSelectMetalSelectHelper
{
    public static int toSavedId(
        this MonsterSynthesizeAutoSelectMetalSelect selectType)
    {
		return (int)selectType;
    }

	public static int getMessageId(
		this MonsterSynthesizeAutoSelectMetalSelect selectType)
	{
		switch (selectType)
		{
			case MonsterSynthesizeAutoSelectMetalSelect.NONE:
				return 2458;
			case MonsterSynthesizeAutoSelectMetalSelect.INCLUDE:
				return 2456;
			case MonsterSynthesizeAutoSelectMetalSelect.ONLY:
				return 2457;
		}
		return 2;
	}

    public static MonsterSynthesizeAutoSelectMetalSelect convertFromSavedId(int savedId)
    {
		return (MonsterSynthesizeAutoSelectMetalSelect)savedId;
    }
}
