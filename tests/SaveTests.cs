/*
 * Tests the save model's round trip and the helpers on the GameData records with xUnit. FullUnit
 * and FullSave set many members to non-zero values, so the strict equivalence checks notice any
 * member lost in a round trip. Save and Load wrap the shared ModelSerializer over in-memory
 * streams. The other facts cover the Enc encodings, ID creation and farm removal, skill clamping,
 * omission of zero members, merging into an existing object, skipping of unknown fields, duplicate
 * dictionary keys and rejection of derived list items.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameData;
using Xunit;

public class SaveTests
{
	/// <summary>
	/// Every helper and fact below shares this one serializer.
	/// </summary>
	static readonly ModelSerializer Model = new ModelSerializer();

	static UnitData FullUnit(int id)
	{
		var unit = UnitData.CreateInstance();
		unit.ID = id;
		unit.Leader = 2;
		unit.Code = 300 + id;
		unit.Level = 40;
		// _skillPoint, _exp, _pat and _patLevel hold encoded values, so they are assigned through
		// Enc rather than as raw numbers.
		unit._skillPoint = Enc.encShort(7);
		unit._exp = Enc.encInt(12345);
		unit.HP = 250.5f;
		unit.MP = 80.25f;
		unit.Str = 11;
		unit.Dex = 12;
		unit.Int = 13;
		unit.Con = 14;
		unit.IsUnlock = true;
		unit.IsJoin = true;
		unit._leftRivivalTime = 3.5f;
		unit._pat = Enc.encInt(6);
		unit._patLevel = Enc.encInt(9);
		unit._equipList[1] = new EquipData(1, 5001, 3) { UniqueID = 77 };
		unit._skillList[8] = new SkillData { Level = 4, LeftCoolDown = 12.5f };
		unit.StackedCon = 1.5f;
		unit.StackedInt = 2.25f;
		return unit;
	}

	static SaveData FullSave()
	{
		// A negative Diamond and a collectCoinCount of 2^40 (1,099,511,627,776) carry a sign and a
		// value wider than 32 bits through the round trip.
		var save = new SaveData { Gold = 1500, Diamond = -20, MaxLeaderLevel = 60, AutoIncreaseID = 9, collectCoinCount = 1L << 40 };
		save._restTime = Enc.encInt(3600);
		save._farmList.Add(FullUnit(1));
		save._farmList.Add(FullUnit(2));
		save._partyList[1] = new PartyData
		{
			_members = new Dictionary<int, UnitData> { { 0, FullUnit(1) } },
			_leader = Enc.encInt(1),
			TownWave = 12,
			RestTime = 30,
			_dungeonBook = new Dictionary<int, int> { { 5, 3 }, { 6, 0 } }
		};
		save._inventory.Add(new SlotData { UniqueID = 4, Code = 301, Level = 2, Count = 5, Owner = 1 });
		save._itemBook[301] = true;
		// The false book entry and the dungeon entry 6 with value 0 check that zero map values
		// survive loading.
		save._itemBook[302] = false;
		save._unitBook[301] = true;
		save._tower = FullUnit(3);
		save._coinBoxList[1] = FullUnit(4);
		return save;
	}

	static byte[] Save(object value)
	{
		var stream = new MemoryStream();
		Model.Serialize(stream, value);
		// ToArray returns the whole buffer regardless of where Serialize left the stream position.
		return stream.ToArray();
	}

	static SaveData Load(byte[] bytes, SaveData into = null)
	{
		// With into null a new SaveData is returned, and otherwise into is filled in place and
		// returned itself.
		return (SaveData) Model.Deserialize(new MemoryStream(bytes), into, typeof(SaveData));
	}

	[Fact]
	public void SaveAndLoadKeepsEveryMember()
	{
		var save = FullSave();
		var loaded = Load(Save(save));

		// Strict equivalence compares the whole object graph, and the asserts below also read
		// values back through the public getters.
		Assert.Equivalent(save, loaded, strict: true);
		Assert.Equal(1500, loaded.Gold);
		Assert.Equal(250.5f, loaded._farmList[1].HP);
		Assert.Equal(5001, loaded._farmList[1].GetEquipCode(1));
		Assert.Equal(12.5f, loaded._coinBoxList[1].GetLeftCoolDown(8));
	}

	[Fact]
	public void AttributeModelReadsAndWritesTheSameFields()
	{
		var save = FullSave();
		// ProtoBuf.Serializer works from the types' attributes, so checking both directions shows
		// the two models agree on the bytes.
		Assert.Equivalent(save, ProtoBuf.Serializer.Deserialize<SaveData>(new MemoryStream(Save(save))), strict: true);

		var stream = new MemoryStream();
		ProtoBuf.Serializer.Serialize(stream, save);
		Assert.Equivalent(save, Load(stream.ToArray()), strict: true);
	}

	[Fact]
	public void EncMatchesItsCommentsAndUndoesItself()
	{
		// These pin exact encoded values: decInt and decShort undo encInt and encShort, and
		// encByte applied twice gives back its input.
		Assert.Equal(unchecked((int) 0x87436521), Enc.encInt(0x12345678));
		Assert.Equal(0x12345678, Enc.decInt(unchecked((int) 0x87436521)));
		Assert.Equal((short) 0x4321, Enc.encShort(0x1234));
		Assert.Equal((short) 0x1234, Enc.decShort(0x4321));
		Assert.Equal((byte) 0x21, Enc.encByte(0x12));
		Assert.Equal((byte) 0x12, Enc.encByte(0x21));
		Assert.Equal(1.2345f, Enc.decUFloat(Enc.encUFloat(1.2345f)));
		// A negative input to encUFloat encodes to 0.
		Assert.Equal(0f, Enc.encUFloat(-3f));
		// HP comes back only within this tolerance, not exactly.
		Assert.Equal(1700.5f, new UnitData { HP = 1700.5f }.HP, 0.0256f);
	}

	[Fact]
	public void CreateIdCountsUpAndRemoveFarmUnitTakesOnlyTheFirstMatch()
	{
		var save = new SaveData();
		// A fresh save's counter hands out 1 first.
		Assert.Equal(1, save.CreateID());
		Assert.Equal(2, save.CreateID());

		var first = new UnitData { ID = 2 };
		var second = new UnitData { ID = 2 };
		save._farmList.AddRange(new[] { first, second });
		// An ID that no unit has removes nothing.
		save.RemoveFarmUnit(5);
		Assert.Equal(2, save._farmList.Count);
		save.RemoveFarmUnit(2);
		// Of the two units with ID 2, only the first is removed.
		Assert.Same(second, Assert.Single(save._farmList));
	}

	[Fact]
	public void UnitSkillsAndFlagsFollowTheirRules()
	{
		var unit = UnitData.CreateInstance();
		unit._skillList[8] = new SkillData();
		// A level of 1200 is clamped to 999 and a cooldown of 450 to 300. Setters on key 9, which
		// is absent from the list, add nothing, and the getters return 0 for it.
		unit.SetSkillLevel(8, 1200);
		unit.SetSkillLevel(9, 5);
		unit.SetLeftCoolDown(8, 450f);
		unit.SetLeftCoolDown(9, 5f);

		Assert.Equal(999, unit.GetSkillLevel(8));
		Assert.Equal(300f, unit.GetLeftCoolDown(8));
		Assert.Single(unit._skillList);
		Assert.Equal(0, unit.GetSkillLevel(9));
		Assert.Equal(0f, unit.GetLeftCoolDown(9));
		Assert.Equal(0, unit.GetEquipCode(1));

		unit.IsUnlock = false;
		unit.IsJoin = false;
		// Clearing either flag stores 0 in its backing short.
		Assert.Equal(new short[] { 0, 0 }, new[] { unit._isUnlock, unit._isJoin });
		unit.IsUnlock = true;
		unit.IsJoin = true;
		Assert.True(unit.IsUnlock && unit.IsJoin);
	}

	[Fact]
	public void SlotResetLeavesEveryStoredFieldZero()
	{
		var slot = new SlotData { UniqueID = 4, Code = 301, Level = 2, Count = 5, Owner = 1 };
		slot.reset();
		// reset zeroes the backing fields themselves, not only the values the properties return.
		Assert.Equal(new[] { 0, 0, 0, 0, 0 }, new[] { slot._uniqueID, slot._code, slot._level, slot._count, slot._owner });
	}

	[Fact]
	public void ZeroMembersAreNotWritten()
	{
		// Each record holding only default values serializes to zero bytes.
		foreach (var record in new object[] { new SaveData(), new PartyData(), UnitData.CreateInstance(), new EquipData(), new SkillData(), new SlotData() })
			Assert.Empty(Save(record));
	}

	[Fact]
	public void DictionaryEntriesWriteTheirKeyAndAZeroValue()
	{
		var save = new SaveData();
		// A map entry is written even with a false or zero value, unlike plain members, which are
		// left out when zero.
		save._itemBook[0] = false;
		Assert.Equal(new byte[] { 0x32, 0x04, 0x08, 0x00, 0x10, 0x00 }, Save(save));

		var party = new PartyData { _dungeonBook = new Dictionary<int, int> { { 5, 0 } } };
		Assert.Equal(new byte[] { 0x2A, 0x04, 0x08, 0x05, 0x10, 0x00 }, Save(party));
	}

	[Fact]
	public void LoadingIntoAnExistingSaveMerges()
	{
		// Gold and the tower's Code are missing from the incoming data, so they must survive. The
		// inventory list is appended to, and the nested tower is merged rather than replaced.
		var existing = new SaveData { Gold = 10, _tower = new UnitData { Code = 900, Level = 3 } };
		existing._inventory.Add(new SlotData { Code = 1 });
		var incoming = new SaveData { Diamond = 5, _tower = new UnitData { Level = 4 } };
		incoming._inventory.Add(new SlotData { Code = 2 });

		var loaded = Load(Save(incoming), existing);

		Assert.Same(existing, loaded);
		Assert.Equal(new[] { 1, 2 }, loaded._inventory.Select(slot => slot.Code));
		Assert.Equal(new[] { 10, 5 }, new[] { loaded.Gold, loaded.Diamond });
		Assert.Equal(new[] { 900, 4 }, new[] { loaded._tower.Code, loaded._tower.Level });
	}

	[Fact]
	public void UnknownFieldsAreSkipped()
	{
		// Field 99 as a varint and field 100 as a one-byte length-delimited value, then gold.
		var bytes = new byte[] { 0x98, 0x06, 0x01, 0xA2, 0x06, 0x01, 0xFF }.Concat(Save(new SaveData { Gold = 300 })).ToArray();
		// Skipping both unknown fields leaves the reader aligned on the gold field that follows.
		Assert.Equal(300, Load(bytes).Gold);
	}

	[Fact]
	public void AKeyAlreadyPresentMakesTheLoadThrow()
	{
		var save = new SaveData();
		save._itemBook[1] = true;
		var bytes = Save(save);

		// Loading into a save that already has key 1, or loading the same bytes twice end to end,
		// adds key 1 a second time and throws.
		Assert.Throws<ArgumentException>(() => Load(bytes, save));
		Assert.Throws<ArgumentException>(() => Load(bytes.Concat(bytes).ToArray()));
	}

	/// <summary>
	/// A subclass with no extra members, used only to put a derived type into _farmList.
	/// </summary>
	class DerivedUnit : UnitData
	{
	}

	[Fact]
	public void ADerivedRecordInAListIsRejected()
	{
		var save = new SaveData();
		save._farmList.Add(new DerivedUnit());
		// Serializing a list that holds a subclass of UnitData throws InvalidOperationException.
		Assert.Throws<InvalidOperationException>(() => Save(save));
	}
}
