/*
 * Holds the reward tables for two roulette variants, plus the title and sprite for each entry. The
 * static constructor fills each list with six entries, in the order written. Both lists are
 * readonly references whose contents addOld and addNew can still extend.
 */
using System.Collections.Generic;

public static class RouletteRewardData
{
	public enum Type
	{
		Gem,
		Gold,
		SupplyBox,
		Character
	}

	public class Entry
	{
		public readonly Type type;
		public readonly int amount;

		public Entry(Type type, int amount)
		{
			this.type = type;
			this.amount = amount;
		}

		public string title
		{
			get
			{
				switch (type)
				{
					case Type.Gem: return LocalizationDB.StringFormat("보석 {0}개", amount);
					case Type.Gold: return LocalizationDB.StringFormat("금화 {0}개", amount);
					case Type.SupplyBox: return LocalizationDB.StringFormat("보급상자 3종 각 {0}개씩", amount);
					case Type.Character: return LocalizationDB.StringFormat("랜덤 캐릭터{0}종", amount);

					// A type added to the enum without a case here shows "?".
					default: return "?";
				}
			}
		}

		public string spriteName
		{
			get
			{
				switch (type)
				{
					case Type.Gem: return "Lobby_Shop_Item_GMIP002";
					case Type.Gold: return "Lobby_Shop_Item_GDGM002";
					case Type.SupplyBox: return "Fx_BearPoint_Icon_box";
					// Character shares the default branch, so any unhandled type also uses the
					// polar sprite.
					case Type.Character:
					default: return "Fx_BearPoint_Icon_polar";
				}
			}
		}
	}

	public static readonly List<Entry> oldRouletteReward = new List<Entry>();
	public static readonly List<Entry> newRouletteReward = new List<Entry>();

	static RouletteRewardData()
	{
		addOld(new Entry(Type.Gem, 300));
		addOld(new Entry(Type.SupplyBox, 20));
		addOld(new Entry(Type.Gem, 20));
		addOld(new Entry(Type.SupplyBox, 3));
		addOld(new Entry(Type.Gold, 400));
		addOld(new Entry(Type.Gold, 100));

		addNew(new Entry(Type.Character, 1));
		addNew(new Entry(Type.Gem, 500));
		addNew(new Entry(Type.SupplyBox, 30));
		addNew(new Entry(Type.Gem, 130));
		addNew(new Entry(Type.Gold, 5000));
		addNew(new Entry(Type.SupplyBox, 15));
	}

	public static void addOld(Entry data)
	{
		oldRouletteReward.Add(data);
	}

	public static void addNew(Entry data)
	{
		newRouletteReward.Add(data);
	}
}
