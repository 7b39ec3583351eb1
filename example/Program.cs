/*
 * Round-trips a sample save through ModelSerializer and prints what comes back. It fills a
 * SaveData with two units, a party, an inventory slot, book entries, a tower and a coin box, then
 * writes it to the file named by the single argument. It then reads that file into a new SaveData
 * and prints selected values. The exit code is 2 for a wrong argument count and 0 otherwise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GameData;

/// <summary>
/// Builds a small game state, saves it with ModelSerializer, loads it back and prints what it read.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		// The only accepted argument is the output path, and any other count is a usage error.
		if (args.Length != 1)
		{
			Console.Error.WriteLine("usage: dotnet run --project example -- FILE");
			return 2;
		}

		var save = new SaveData { Gold = 1500, Diamond = 42 };
		for (var i = 0; i < 2; i++)
		{
			var unit = UnitData.CreateInstance();
			// CreateID counts up from the save's own counter, so the units and the inventory slot
			// made later each get different IDs.
			unit.ID = save.CreateID();
			unit.Code = 100 + i;
			unit.Level = 5 + i;
			unit.HP = 120.5f;
			// Equipment key 1 and skill key 7 are the keys that GetEquipCode(1), GetSkillLevel(7)
			// and GetLeftCoolDown(7) read back after loading.
			unit._equipList[1] = new EquipData(1, 2001 + i, 3);
			unit._skillList[7] = new SkillData { Level = 2 + i, LeftCoolDown = 2.5f };
			save._farmList.Add(unit);
		}

		var party = new PartyData
		{
			_members = new Dictionary<int, UnitData> { { 0, save._farmList[0] } },
			_dungeonBook = new Dictionary<int, int> { { 5, 3 } },
			TownWave = 12
		};
		save._partyList[1] = party;
		save._inventory.Add(new SlotData { UniqueID = save.CreateID(), Code = 301, Count = 4 });
		save._itemBook[301] = true;
		save._unitBook[100] = true;
		save._tower = new UnitData { Code = 900, Level = 1 };
		save._coinBoxList[1] = new UnitData { Code = 950 };

		var model = new ModelSerializer();
		using (var stream = File.Create(args[0]))
			model.Serialize(stream, save);

		SaveData loaded;
		using (var stream = File.OpenRead(args[0]))
			loaded = (SaveData) model.Deserialize(stream, null, typeof(SaveData));

		Console.WriteLine("gold {0}, diamonds {1}", loaded.Gold, loaded.Diamond);
		foreach (var unit in loaded._farmList)
			Console.WriteLine("unit {0}: code {1}, level {2}, HP {3}, equipment {4}, skill level {5}, cooldown {6}",
				unit.ID, unit.Code, unit.Level, unit.HP, unit.GetEquipCode(1), unit.GetSkillLevel(7), unit.GetLeftCoolDown(7));
		Console.WriteLine("party town wave {0}", loaded._partyList[1].TownWave);
		Console.WriteLine("slot count {0}", loaded._inventory[0].Count);
		return 0;
	}
}
