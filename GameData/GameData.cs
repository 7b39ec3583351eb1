/*
 * Defines the protobuf-serialized save model (parties, units, equipment, inventory slots and
 * skills), with many numeric fields kept scrambled by Enc. Each class exposes underscored fields
 * that protobuf-net writes as they are, plus properties that decode on get and encode on set, so
 * real values are seen only through the properties. Enc's int and short transforms undo
 * themselves, so each enc/dec pair runs the same steps. Floats are stored as scrambled
 * four-decimal fixed-point integers carried inside a float field.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace GameData
{
	/// <summary>
	/// Reversible scrambling of stored numbers: each byte has its two nibbles swapped, and for ints
	/// the top and bottom bytes also trade places while the middle two stay put.
	/// </summary>
	public static class Enc
	{
		/// <summary>
		/// Stores the value as a fixed-point integer with four decimal places, so 1.5 becomes 15000
		/// before scrambling. Negative input is clamped to 0. A float holds only 24 significant
		/// bits, so from 2^24 (about 1677.72) up the fixed-point low byte, which scrambling moves to
		/// the top, is cleared: such values read back to within 0.0256.
		/// </summary>
		public static float encUFloat(float val)
		{
			if (val <= 0) val = 0;

			// The cast truncates toward zero, so a product just under a whole number, such as
			// 2999.9998, stores as 2999.
			var fixedPoint = (int) (val * 10000);
			// Below 2^24 the scrambled int has a zero low byte, so its set bits span at most 24
			// and the implicit conversion to float on return is exact; clearing this byte gives
			// the same property for larger values.
			if (fixedPoint >= 1 << 24) fixedPoint &= ~0xFF;
			return encInt(fixedPoint);
		}

		public static float decUFloat(float val)
		{
			// The cast back to int is exact because encUFloat returns floats holding such ints;
			// for 1.5 the stored 15000 comes back and divides to 1.5.
			return decInt((int) val)/10000f;
		}

		public static int encInt(int val)
		{
			var a = (byte)((0xFF000000 & (val)) >> 24);
			var b = (byte)((0xFF0000 & (val)) >> 16);
			var c = (byte)((0xFF00 & (val)) >> 8);
			var d = (byte)((0xFF & (val)) >> 0);

			var a2 = encByte(a);
			var b2 = encByte(b);
			var c2 = encByte(c);
			var d2 = encByte(d);

			// Worked example: 0x12345678 gives nibble-swapped bytes 21 43 65 87, placed as
			// 0x87436521. A byte at or above 0x80 moved to the top makes the result negative,
			// which decInt still reverses.
			return a2 + (b2 << 16) + (c2 << 8) + (d2 << 24);
		}

		/// <summary>
		/// Runs the same steps as encInt, which undoes it because both the nibble swap and the
		/// top/bottom byte swap cancel when applied twice: 0x87436521 returns to 0x12345678.
		/// </summary>
		public static int decInt(int val)
		{
			var a = (byte)((0xFF000000 & (val)) >> 24);
			var b = (byte)((0xFF0000 & (val)) >> 16);
			var c = (byte)((0xFF00 & (val)) >> 8);
			var d = (byte)((0xFF & (val)) >> 0);

			var a2 = encByte(a);
			var b2 = encByte(b);
			var c2 = encByte(c);
			var d2 = encByte(d);

			return a2 + (b2 << 16) + (c2 << 8) + (d2 << 24);
		}

		public static short encShort(short val)
		{
			var b = (byte)((0xFF00 & (val)) >> 8);
			var d = (byte)((0xFF & (val)) >> 0);

			var b2 = encByte(b);
			var d2 = encByte(d);

			// 0x1234 becomes 0x4321; results above 0x7FFF wrap to negative under the cast, and
			// decShort maps them back.
			return (short)(b2 + (d2 << 8));
		}

		public static short decShort(short val)
		{
			var b = (byte)((0xFF00 & (val)) >> 8);
			var d = (byte)((0xFF & (val)) >> 0);

			var b2 = encByte(b);
			var d2 = encByte(d);

			return (short)(b2 + (d2 << 8));
		}

		/// <summary>
		/// Swaps the high and low nibble, so 0xA5 becomes 0x5A; applying it twice gives back the
		/// byte.
		/// </summary>
		public static byte encByte(byte val)
		{
			var h = (byte)((0xF0 & (val)) >> 4);
			var l = (byte)((0x0F & (val)) >> 0);

			var h2 = (byte)(l << 4);
			var l2 = (byte)(h << 0);

			return (byte)(h2 + l2);
		}
	}

	/// <summary>
	/// Root save object. Fields whose property encodes them hold scrambled bits, while _restTime,
	/// AutoIncreaseID and collectCoinCount are stored plain.
	/// </summary>
	[ProtoContract]
	public class SaveData
	{
		[ProtoMember(1)] public Dictionary<int, PartyData> _partyList = new Dictionary<int, PartyData>();
		[ProtoMember(2)] public List<UnitData> _farmList = new List<UnitData>();
		[ProtoMember(3)] public List<SlotData> _inventory = new List<SlotData>();

		[ProtoMember(4)] public int _gold;
		[ProtoMember(5)] public int _restTime;

		[ProtoMember(6)] public Dictionary<int, bool> _itemBook = new Dictionary<int, bool>();
		[ProtoMember(7)] public Dictionary<int, bool> _unitBook = new Dictionary<int, bool>();
		[ProtoMember(8)] public UnitData _tower;
		[ProtoMember(9)] public Dictionary<int, UnitData> _coinBoxList = new Dictionary<int, UnitData>();

		[ProtoMember(10)] public int _maxLeaderLevel;
		[ProtoMember(11)] public int AutoIncreaseID;
		[ProtoMember(12)] public long collectCoinCount;
		[ProtoMember(13)] public int _diamond;


		public int Gold
		{
			get { return Enc.decInt(_gold); }
			set { _gold = Enc.encInt(value); }
		}

		public int Diamond
		{
			get { return Enc.decInt(_diamond); }
			set { _diamond = Enc.encInt(value); }
		}

		public int MaxLeaderLevel
		{
			get { return Enc.decInt(_maxLeaderLevel); }
			set { _maxLeaderLevel = Enc.encInt(value); }
		}

		/// <summary>
		/// Increments before returning, so on a fresh save the first ID is 1.
		/// </summary>
		public int CreateID()
		{
			return AutoIncreaseID = AutoIncreaseID + 1;
		}

		public void RemoveFarmUnit(int ID)
		{
			// Compares decoded IDs and removes only the first match; an absent ID leaves the list
			// unchanged.
			var found = _farmList.Find(item => item.ID == ID);
			if (found != null) _farmList.Remove(found);
		}
	}

	/// <summary>
	/// _members and _dungeonBook stay null unless set or filled by deserialization. _leader is raw,
	/// while TownWave and RestTime are scrambled, unlike the plain _restTime on SaveData.
	/// </summary>
	[ProtoContract]
	public class PartyData
	{
		[ProtoMember(1)] public Dictionary<int, UnitData> _members;
		[ProtoMember(2)] public int _leader;
		[ProtoMember(3)] public int _townWave;
		[ProtoMember(4)] public int _restTime;
		[ProtoMember(5)] public Dictionary<int, int> _dungeonBook;

		public int TownWave
		{
			get { return Enc.decInt(_townWave); }
			set { _townWave = Enc.encInt(value); }
		}

		public int RestTime
		{
			get { return Enc.decInt(_restTime); }
			set { _restTime = Enc.encInt(value); }
		}
	}


	[ProtoContract]
	public class UnitData
	{
		[ProtoMember(1)] public int _id;
		[ProtoMember(2)] public int _leader;
		[ProtoMember(3)] public int _code;
		[ProtoMember(4)] public int _level;
		[ProtoMember(5)] public short _skillPoint;
		[ProtoMember(6)] public int _exp;
		[ProtoMember(7)] public float _hp;
		[ProtoMember(8)] public float _mp;
		[ProtoMember(9)] public short _str;
		[ProtoMember(10)] public short _dex;
		[ProtoMember(11)] public short _int;
		[ProtoMember(12)] public short _con;

		[ProtoMember(13)] public short _isUnlock;
		[ProtoMember(14)] public short _isJoin;

		[ProtoMember(15)] public float _leftRivivalTime;

		[ProtoMember(16)] public int _pat;
		[ProtoMember(17)] public int _patLevel;

		[ProtoMember(18)] public Dictionary<int, EquipData> _equipList = new Dictionary<int, EquipData>();
		[ProtoMember(19)] public Dictionary<int, SkillData> _skillList = new Dictionary<int, SkillData>();

		[ProtoMember(20)] public float _stackedCon;
		[ProtoMember(21)] public float _stackedInt;

        /// <summary>
        /// Keyed by equipment slot; an empty slot reads as code 0, so a stored code of 0 cannot be
        /// told apart from an empty slot.
        /// </summary>
        public int GetEquipCode(int where)
		{
			if (_equipList.ContainsKey(where))
				return _equipList[where].Code;
			return 0;
		}

		public int GetSkillLevel(int code)
		{
			if (_skillList.ContainsKey(code))
				return _skillList[code].Level;
			return 0;
		}

		/// <summary>
		/// Caps at 999 with no lower bound, and does nothing when the skill is not in the
		/// dictionary, so the skill must be added to _skillList first.
		/// </summary>
		public void SetSkillLevel(int code, int level)
		{
			if (level > 999) level = 999;
			if (_skillList.ContainsKey(code))
				_skillList[code].Level = level;
		}

		public float GetLeftCoolDown(int code)
		{
			if (_skillList.ContainsKey(code))
				return _skillList[code].LeftCoolDown;
			return 0;
		}

		/// <summary>
		/// Ignored for unknown skills; SkillData itself caps the value at 300.
		/// </summary>
		public void SetLeftCoolDown(int code, float value)
		{
			if (_skillList.ContainsKey(code))
				_skillList[code].LeftCoolDown = value;
		}

		public int ID
		{
			get { return Enc.decInt(_id); }
			set { _id = Enc.encInt(value); }
		}

		/// <summary>
		/// Leader, MP and the four stats below have only setters, and SkillPoint has only a getter;
		/// the other direction goes through the raw field.
		/// </summary>
		public int Leader
		{
			set { _leader = Enc.encInt(value); }
		}

		public int Code
		{
			get { return Enc.decInt(_code); }
			set { _code = Enc.encInt(value); }
		}

		public int Level
		{
			get { return Enc.decInt(_level); }
			set { _level = Enc.encInt(value); }
		}

		public short SkillPoint
		{
			get { return Enc.decShort(_skillPoint); }
		}

		public float HP
		{
			get { return Enc.decUFloat(_hp); }
			set { _hp = Enc.encUFloat(value); }
		}

		public float MP
		{
			set { _mp = Enc.encUFloat(value); }
		}

		public float StackedCon
		{
			get { return Enc.decUFloat(_stackedCon); }
			set { _stackedCon = Enc.encUFloat(value); }
		}

		public float StackedInt
		{
			get { return Enc.decUFloat(_stackedInt); }
			set { _stackedInt = Enc.encUFloat(value); }
		}

		public short Str
		{
			set { _str = Enc.encShort(value); }
		}

		public short Dex
		{
			set { _dex = Enc.encShort(value); }
		}

		public short Int
		{
			set { _int = Enc.encShort(value); }
		}

		public short Con
		{
			set { _con = Enc.encShort(value); }
		}

		/// <summary>
		/// False stores a raw 0, which decodes to 0; true stores a fixed nonzero scrambled marker.
		/// Any nonzero decoded value reads as true.
		/// </summary>
		public bool IsUnlock
		{
			get { return Enc.decShort(_isUnlock) == 0 ? false : true; }
			set { _isUnlock = value == false ? (short) 0 : Enc.encShort(11341); }
		}

		public bool IsJoin
		{
			get { return Enc.decShort(_isJoin) == 0 ? false : true; }
			set { _isJoin = value == false ? (short) 0 : Enc.encShort(15132); }
		}

		public static UnitData CreateInstance()
		{
			return new UnitData
			{
				_skillList = new Dictionary<int, SkillData>(),
				_equipList = new Dictionary<int, EquipData>()
			};
		}
	}

	[ProtoContract]
	public class EquipData
	{
		[ProtoMember(1)] public int _code;
		[ProtoMember(2)] public short _level;
		[ProtoMember(3)] public short _where;
		[ProtoMember(4)] public int _uniqueID;

		/// <summary>
		/// Parameterless constructor used by protobuf-net when deserializing.
		/// </summary>
		public EquipData()
		{
		}

		public EquipData(int where, int code, int level)
		{
			Code = code;
			Where = where;
			Level = level;
		}

		public int Code
		{
			get { return Enc.decInt(_code); }
			set { _code = Enc.encInt(value); }
		}

		/// <summary>
		/// Level and Where are held as shorts: values outside -32768..32767 wrap under the cast, so
		/// 40000 becomes -25536.
		/// </summary>
		public int Level
		{
			get { return Enc.decShort(_level); }
			set { _level = Enc.encShort((short) value); }
		}

		public int Where
		{
			get { return Enc.decShort(_where); }
			set { _where = Enc.encShort((short) value); }
		}

		public int UniqueID
		{
			get { return Enc.decInt(_uniqueID); }
			set { _uniqueID = Enc.encInt(value); }
		}
	}

	[ProtoContract]
	public class SlotData
	{
		[ProtoMember(1)] public int _uniqueID;
		[ProtoMember(2)] public int _code;
		[ProtoMember(3)] public short _level;
		[ProtoMember(4)] public short _count;
		[ProtoMember(5)] public int _owner;

		public int UniqueID
		{
			get { return Enc.decInt(_uniqueID); }
			set { _uniqueID = Enc.encInt(value); }
		}

		/// <summary>
		/// The decoded int is cut to a short on read, so only codes within short range round-trip:
		/// setting 40000 reads back -25536. Owner below does the same.
		/// </summary>
		public int Code
		{
			get { return (short)Enc.decInt(_code); }
			set { _code = Enc.encInt(value); }
		}

		public short Level
		{
			get { return Enc.decShort(_level); }
			set { _level = Enc.encShort(value); }
		}

		public short Count
		{
			get { return Enc.decShort(_count); }
			set { _count = Enc.encShort(value); }
		}

		public int Owner
		{
			get { return (short)Enc.decInt(_owner); }
			set { _owner = Enc.encInt(value); }
		}

		public void reset()
		{
			// Each chained assignment passes on the value 0, and a scrambled zero is still zero,
			// so all raw fields end up 0.
			Owner = Code = UniqueID = 0;
			Count = Level = 0;
		}
	}

	[ProtoContract]
	public class SkillData
	{
		[ProtoMember(1)] public short _level;
		[ProtoMember(2)] public short _leftCoolDown;

		public int Level
		{
			get { return Enc.decShort(_level); }
			// decShort runs the same swap as encShort, so this stores the encoded bits the getter
			// expects.
			set { _level = Enc.decShort((short) value); }
		}

		public float LeftCoolDown
		{
			// Stored in hundredths: 2.5 is kept as 250 and read back as 2.5.
			get { return Enc.decShort(_leftCoolDown)/100f; }
			set
			{
				// The 300 cap keeps value*100 at most 30000, inside a short. Negative values are
				// not clamped, and fractions below a hundredth are truncated.
				if (value > 300) value = 300;
				_leftCoolDown = Enc.decShort((short) (value*100));
			}
		}
	}
}
