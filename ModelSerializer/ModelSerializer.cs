/*
 * Converts the game's save records (equipment, skills, inventory slots, units, parties and the
 * whole save) to and from the protobuf wire format through protobuf-net's TypeModel hooks.
 * Serialize and Deserialize receive a type key, which is the type's index in knownTypes, and pass
 * the value to a matching static Write or Read overload. Those overloads call each other for
 * nested records, so writing a SaveData descends through parties, units, equipment and skills.
 * Dictionaries travel as repeated sub-messages, each a key-value pair with the key in field 1 and
 * the value in field 2, and every nested record is framed by a StartSubItem/EndSubItem pair that
 * must stay balanced.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
/// <summary>
/// Holds no instance state: the type table is static and every reader and writer method is static,
/// so all per-call state lives in the ProtoWriter or ProtoReader passed in.
/// </summary>
public sealed class ModelSerializer : TypeModel
{
	public ModelSerializer()
	{}
	/// <summary>
	/// Order matters here: a type's index in this array is the key that GetKeyImpl returns and that
	/// Serialize and Deserialize switch on, so EquipData is 0, SaveData is 5 and the
	/// Int32-to-Boolean pair is 11. Inserting or reordering entries without renumbering both
	/// switches sends values to the wrong overload, so a new type must be appended and given
	/// matching cases in both.
	/// </summary>
	private static readonly Type[] knownTypes = new Type[]{
		typeof(GameData.EquipData),
		typeof(GameData.SkillData),
		typeof(GameData.SlotData),
		typeof(GameData.UnitData),
		typeof(GameData.PartyData),
		typeof(GameData.SaveData),
		typeof(KeyValuePair<System.Int32,GameData.EquipData>),
		typeof(KeyValuePair<System.Int32,GameData.SkillData>),
		typeof(KeyValuePair<System.Int32,GameData.UnitData>),
		typeof(KeyValuePair<System.Int32,System.Int32>),
		typeof(KeyValuePair<System.Int32,GameData.PartyData>),
		typeof(KeyValuePair<System.Int32,System.Boolean>)};
	/// <summary>
	/// Emits an EquipData as up to four varint fields: 1 code, 2 level, 3 where and 4 uniqueID. obj
	/// must be non-null because GetType() is called on it first; the pair writer checks for null
	/// before calling. For example, code 300 with every other field zero produces only 0x08 0xAC
	/// 0x02, which is the header 1 &lt;&lt; 3 | 0 followed by the varint of 300.
	/// </summary>
	private static void Write(GameData.EquipData obj, ProtoBuf.ProtoWriter writer)
	{
		// Only the exact type is accepted. A subclass instance makes ThrowUnexpectedSubtype throw,
		// because no subtype fields are mapped in this serializer.
		if(obj.GetType()!=typeof(GameData.EquipData)){ThrowUnexpectedSubtype(typeof(GameData.EquipData), obj.GetType());}
		System.Int32 code = obj._code;
		// Zero values are not written at all. On reading, an absent field leaves the value that
		// the freshly constructed or passed-in object already holds.
		if(code!=default(System.Int32)){ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(code, writer);}
		System.Int16 level = obj._level;
		if(level!=default(System.Int16)){ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt16(level, writer);}
		System.Int16 where = obj._where;
		if(where!=default(System.Int16)){ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		ProtoWriter.WriteInt16(where, writer);}
		System.Int32 uniqueID = obj._uniqueID;
		if(uniqueID!=default(System.Int32)){ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
		ProtoWriter.WriteInt32(uniqueID, writer);}
	}
	/// <summary>
	/// Reads fields until the reader reports the end of the current message or sub-message. It
	/// fills obj in place when one is passed, which merges into it, and otherwise builds a new
	/// EquipData. Field numbers must match the ones Write uses; Int32 and Int16 values are both
	/// read from varints.
	/// </summary>
	private static GameData.EquipData Read(GameData.EquipData obj, ProtoBuf.ProtoReader reader)
	{
		int field;
		// ReadFieldHeader returns 0 at the end of the data, or at the length limit set by the
		// enclosing StartSubItem, and that ends the loop. Fields may arrive in any order, and a
		// repeated number overwrites the earlier value.
		while((field=reader.ReadFieldHeader())>0)switch(field){
		case 1:
			// The object is created lazily on the first field seen, and NoteObject registers the
			// new instance with the reader before any value is stored into it.
			if(obj==null){GameData.EquipData created=new GameData.EquipData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._code = reader.ReadInt32();
			break;
		case 2:
			if(obj==null){GameData.EquipData created=new GameData.EquipData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._level = reader.ReadInt16();
			break;
		case 3:
			if(obj==null){GameData.EquipData created=new GameData.EquipData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._where = reader.ReadInt16();
			break;
		case 4:
			if(obj==null){GameData.EquipData created=new GameData.EquipData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._uniqueID = reader.ReadInt32();
			break;
		// Unknown field numbers are dropped with SkipField, which uses the wire type from the
		// header to know how many bytes to pass over, so data carrying extra fields still loads.
		default:
			if(obj==null){GameData.EquipData created=new GameData.EquipData();ProtoReader.NoteObject(created, reader);obj=created;}
			reader.SkipField();
			break;
		}
		// An empty sub-message, such as a pair value whose fields were all zero, still produces a
		// new EquipData here, so this method never returns null.
		if(obj==null){GameData.EquipData created=new GameData.EquipData();ProtoReader.NoteObject(created, reader);obj=created;}
		return obj;
	}
	/// <summary>
	/// Same scheme as the EquipData writer, with two Int16 varint fields: 1 level and 2
	/// leftCoolDown, each skipped when zero.
	/// </summary>
	private static void Write(GameData.SkillData obj, ProtoBuf.ProtoWriter writer)
	{
		if(obj.GetType()!=typeof(GameData.SkillData)){ThrowUnexpectedSubtype(typeof(GameData.SkillData), obj.GetType());}
		System.Int16 level = obj._level;
		if(level!=default(System.Int16)){ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt16(level, writer);}
		System.Int16 leftCoolDown = obj._leftCoolDown;
		if(leftCoolDown!=default(System.Int16)){ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt16(leftCoolDown, writer);}
	}
	/// <summary>
	/// Mirror of the SkillData writer: field 1 goes to _level and field 2 to _leftCoolDown, any
	/// other number is skipped, and a new SkillData is returned even for an empty sub-message.
	/// </summary>
	private static GameData.SkillData Read(GameData.SkillData obj, ProtoBuf.ProtoReader reader)
	{
		int field;
		while((field=reader.ReadFieldHeader())>0)switch(field){
		case 1:
			if(obj==null){GameData.SkillData created=new GameData.SkillData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._level = reader.ReadInt16();
			break;
		case 2:
			if(obj==null){GameData.SkillData created=new GameData.SkillData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._leftCoolDown = reader.ReadInt16();
			break;
		default:
			if(obj==null){GameData.SkillData created=new GameData.SkillData();ProtoReader.NoteObject(created, reader);obj=created;}
			reader.SkipField();
			break;
		}
		if(obj==null){GameData.SkillData created=new GameData.SkillData();ProtoReader.NoteObject(created, reader);obj=created;}
		return obj;
	}
	/// <summary>
	/// Writes an inventory slot as five varint fields: 1 uniqueID, 2 code, 3 level, 4 count and 5
	/// owner. The numbering differs from EquipData, where code is 1 and uniqueID is 4, so field
	/// numbers cannot be assumed to line up across records.
	/// </summary>
	private static void Write(GameData.SlotData obj, ProtoBuf.ProtoWriter writer)
	{
		if(obj.GetType()!=typeof(GameData.SlotData)){ThrowUnexpectedSubtype(typeof(GameData.SlotData), obj.GetType());}
		System.Int32 uniqueID = obj._uniqueID;
		if(uniqueID!=default(System.Int32)){ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(uniqueID, writer);}
		System.Int32 code = obj._code;
		if(code!=default(System.Int32)){ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(code, writer);}
		System.Int16 level = obj._level;
		if(level!=default(System.Int16)){ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		ProtoWriter.WriteInt16(level, writer);}
		System.Int16 count = obj._count;
		if(count!=default(System.Int16)){ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
		ProtoWriter.WriteInt16(count, writer);}
		System.Int32 owner = obj._owner;
		if(owner!=default(System.Int32)){ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
		ProtoWriter.WriteInt32(owner, writer);}
	}
	/// <summary>
	/// Reads SlotData with the same numbering as its writer. If a stream lists uniqueID twice, the
	/// last value read is kept.
	/// </summary>
	private static GameData.SlotData Read(GameData.SlotData obj, ProtoBuf.ProtoReader reader)
	{
		int field;
		while((field=reader.ReadFieldHeader())>0)switch(field){
		case 1:
			if(obj==null){GameData.SlotData created=new GameData.SlotData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._uniqueID = reader.ReadInt32();
			break;
		case 2:
			if(obj==null){GameData.SlotData created=new GameData.SlotData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._code = reader.ReadInt32();
			break;
		case 3:
			if(obj==null){GameData.SlotData created=new GameData.SlotData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._level = reader.ReadInt16();
			break;
		case 4:
			if(obj==null){GameData.SlotData created=new GameData.SlotData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._count = reader.ReadInt16();
			break;
		case 5:
			if(obj==null){GameData.SlotData created=new GameData.SlotData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._owner = reader.ReadInt32();
			break;
		default:
			if(obj==null){GameData.SlotData created=new GameData.SlotData();ProtoReader.NoteObject(created, reader);obj=created;}
			reader.SkipField();
			break;
		}
		if(obj==null){GameData.SlotData created=new GameData.SlotData();ProtoReader.NoteObject(created, reader);obj=created;}
		return obj;
	}
	/// <summary>
	/// Writes a unit's 21 fields. Integer stats and flags go out as varints, the five Single values
	/// (7 hp, 8 mp, 15 leftRivivalTime, 20 stackedCon, 21 stackedInt) as Fixed32, and the equipment
	/// and skill dictionaries as repeated sub-messages 18 and 19. Fields are emitted in ascending
	/// number order, but Read does not depend on that order.
	/// </summary>
	private static void Write(GameData.UnitData obj, ProtoBuf.ProtoWriter writer)
	{
		if(obj.GetType()!=typeof(GameData.UnitData)){ThrowUnexpectedSubtype(typeof(GameData.UnitData), obj.GetType());}
		System.Int32 id = obj._id;
		// Under the protobuf standard, a negative Int32 written as a plain varint is sign-extended
		// to 64 bits and takes ten bytes. A positive value up to 268435455 needs at most four.
		if(id!=default(System.Int32)){ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(id, writer);}
		System.Int32 leader = obj._leader;
		if(leader!=default(System.Int32)){ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(leader, writer);}
		System.Int32 code = obj._code;
		if(code!=default(System.Int32)){ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		ProtoWriter.WriteInt32(code, writer);}
		System.Int32 level = obj._level;
		if(level!=default(System.Int32)){ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
		ProtoWriter.WriteInt32(level, writer);}
		System.Int16 skillPoint = obj._skillPoint;
		if(skillPoint!=default(System.Int16)){ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
		ProtoWriter.WriteInt16(skillPoint, writer);}
		System.Int32 exp = obj._exp;
		if(exp!=default(System.Int32)){ProtoWriter.WriteFieldHeader(6, WireType.Variant, writer);
		ProtoWriter.WriteInt32(exp, writer);}
		System.Single hp = obj._hp;
		// Singles go out as Fixed32: the header byte is 7 << 3 | 5 = 0x3D, followed by the four
		// little-endian bytes of the float. The != test treats -0.0 as equal to zero, so negative
		// zero is not written, while NaN compares unequal and is written.
		if(hp!=default(System.Single)){ProtoWriter.WriteFieldHeader(7, WireType.Fixed32, writer);
		ProtoWriter.WriteSingle(hp, writer);}
		System.Single mp = obj._mp;
		if(mp!=default(System.Single)){ProtoWriter.WriteFieldHeader(8, WireType.Fixed32, writer);
		ProtoWriter.WriteSingle(mp, writer);}
		System.Int16 str = obj._str;
		if(str!=default(System.Int16)){ProtoWriter.WriteFieldHeader(9, WireType.Variant, writer);
		ProtoWriter.WriteInt16(str, writer);}
		System.Int16 dex = obj._dex;
		if(dex!=default(System.Int16)){ProtoWriter.WriteFieldHeader(10, WireType.Variant, writer);
		ProtoWriter.WriteInt16(dex, writer);}
		System.Int16 intStat = obj._int;
		if(intStat!=default(System.Int16)){ProtoWriter.WriteFieldHeader(11, WireType.Variant, writer);
		ProtoWriter.WriteInt16(intStat, writer);}
		System.Int16 con = obj._con;
		if(con!=default(System.Int16)){ProtoWriter.WriteFieldHeader(12, WireType.Variant, writer);
		ProtoWriter.WriteInt16(con, writer);}
		// _isUnlock and _isJoin are Int16 values on the wire, not booleans, so any short value
		// survives the round trip unchanged.
		System.Int16 isUnlock = obj._isUnlock;
		if(isUnlock!=default(System.Int16)){ProtoWriter.WriteFieldHeader(13, WireType.Variant, writer);
		ProtoWriter.WriteInt16(isUnlock, writer);}
		System.Int16 isJoin = obj._isJoin;
		if(isJoin!=default(System.Int16)){ProtoWriter.WriteFieldHeader(14, WireType.Variant, writer);
		ProtoWriter.WriteInt16(isJoin, writer);}
		System.Single leftRivivalTime = obj._leftRivivalTime;
		if(leftRivivalTime!=default(System.Single)){ProtoWriter.WriteFieldHeader(15, WireType.Fixed32, writer);
		ProtoWriter.WriteSingle(leftRivivalTime, writer);}
		System.Int32 pat = obj._pat;
		if(pat!=default(System.Int32)){ProtoWriter.WriteFieldHeader(16, WireType.Variant, writer);
		ProtoWriter.WriteInt32(pat, writer);}
		System.Int32 patLevel = obj._patLevel;
		if(patLevel!=default(System.Int32)){ProtoWriter.WriteFieldHeader(17, WireType.Variant, writer);
		ProtoWriter.WriteInt32(patLevel, writer);}
		{
				Dictionary<System.Int32,GameData.EquipData> items = default(Dictionary<System.Int32,GameData.EquipData>);
				// A null _equipList writes nothing, and so does an empty one; either way the
				// reader leaves the new unit's _equipList as constructed. Each entry becomes its
				// own field-18 record, so a dictionary of three items yields three repeated fields
				// rather than one block.
				items=(Dictionary<System.Int32,GameData.EquipData>)obj._equipList;
				if(items != null)				
				{
					Dictionary<System.Int32,GameData.EquipData> source = items;
					foreach(KeyValuePair<System.Int32,GameData.EquipData> pair in source)
					{
						// The header for field 18 with wire type String (2) is 18 << 3 | 2 = 146,
						// which as a varint is the two bytes 0x92 0x01.
						ProtoWriter.WriteFieldHeader(18, WireType.String, writer);
						// StartSubItem reserves room for a length prefix, and EndSubItem fills it
						// in once the pair's bytes are known. Every Start must be matched by its
						// End on the same token, or the enclosing lengths no longer describe the
						// bytes that follow.
						SubItemToken token = ProtoWriter.StartSubItem(null, writer);
						Write(pair, writer);
						ProtoWriter.EndSubItem(token, writer);
					}
				}
		}
		{
				Dictionary<System.Int32,GameData.SkillData> items = default(Dictionary<System.Int32,GameData.SkillData>);
				items=(Dictionary<System.Int32,GameData.SkillData>)obj._skillList;
				if(items != null)				
				{
					Dictionary<System.Int32,GameData.SkillData> source = items;
					foreach(KeyValuePair<System.Int32,GameData.SkillData> pair in source)
					{
						ProtoWriter.WriteFieldHeader(19, WireType.String, writer);
						SubItemToken token = ProtoWriter.StartSubItem(null, writer);
						Write(pair, writer);
						ProtoWriter.EndSubItem(token, writer);
					}
				}
		}
		// The stacked values are Singles like hp and mp, so they share the Fixed32 layout and the
		// skip-when-zero test.
		System.Single stackedCon = obj._stackedCon;
		if(stackedCon!=default(System.Single)){ProtoWriter.WriteFieldHeader(20, WireType.Fixed32, writer);
		ProtoWriter.WriteSingle(stackedCon, writer);}
		System.Single stackedInt = obj._stackedInt;
		if(stackedInt!=default(System.Single)){ProtoWriter.WriteFieldHeader(21, WireType.Fixed32, writer);
		ProtoWriter.WriteSingle(stackedInt, writer);}
	}
	/// <summary>
	/// Reads a unit field by field with the same numbering as its writer. Fields 18 and 19 are runs
	/// of repeated key-value sub-messages that are merged into the unit's existing dictionaries, so
	/// reading into a unit that already holds entries adds to them.
	/// </summary>
	private static GameData.UnitData Read(GameData.UnitData obj, ProtoBuf.ProtoReader reader)
	{
		int field;
		while((field=reader.ReadFieldHeader())>0)switch(field){
		case 1:
			if(obj==null){GameData.UnitData created=new GameData.UnitData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._id = reader.ReadInt32();
			break;
		case 2:
			if(obj==null){GameData.UnitData created=new GameData.UnitData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._leader = reader.ReadInt32();
			break;
		case 3:
			if(obj==null){GameData.UnitData created=new GameData.UnitData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._code = reader.ReadInt32();
			break;
		case 4:
			if(obj==null){GameData.UnitData created=new GameData.UnitData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._level = reader.ReadInt32();
			break;
		case 5:
			if(obj==null){GameData.UnitData created=new GameData.UnitData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._skillPoint = reader.ReadInt16();
			break;
		case 6:
			if(obj==null){GameData.UnitData created=new GameData.UnitData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._exp = reader.ReadInt32();
			break;
		case 7:
			if(obj==null){GameData.UnitData created=new GameData.UnitData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._hp = reader.ReadSingle();
			break;
		case 8:
			if(obj==null){GameData.UnitData created=new GameData.UnitData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._mp = reader.ReadSingle();
			break;
		case 9:
			if(obj==null){GameData.UnitData created=new GameData.UnitData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._str = reader.ReadInt16();
			break;
		case 10:
			if(obj==null){GameData.UnitData created=new GameData.UnitData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._dex = reader.ReadInt16();
			break;
		case 11:
			if(obj==null){GameData.UnitData created=new GameData.UnitData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._int = reader.ReadInt16();
			break;
		case 12:
			if(obj==null){GameData.UnitData created=new GameData.UnitData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._con = reader.ReadInt16();
			break;
		case 13:
			if(obj==null){GameData.UnitData created=new GameData.UnitData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._isUnlock = reader.ReadInt16();
			break;
		case 14:
			if(obj==null){GameData.UnitData created=new GameData.UnitData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._isJoin = reader.ReadInt16();
			break;
		case 15:
			if(obj==null){GameData.UnitData created=new GameData.UnitData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._leftRivivalTime = reader.ReadSingle();
			break;
		case 16:
			if(obj==null){GameData.UnitData created=new GameData.UnitData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._pat = reader.ReadInt32();
			break;
		case 17:
			if(obj==null){GameData.UnitData created=new GameData.UnitData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._patLevel = reader.ReadInt32();
			break;
		case 18:
			if(obj==null){GameData.UnitData created=new GameData.UnitData();ProtoReader.NoteObject(created, reader);obj=created;}
			{
				Dictionary<System.Int32,GameData.EquipData> items=default(Dictionary<System.Int32,GameData.EquipData>);
				// The current dictionary is taken from the object. When it is null, a new one is
				// built here and assigned only after all entries of the run have been read.
				items = obj._equipList;
				Dictionary<System.Int32,GameData.EquipData> existing=items;
				if (items == null)
				{
					items = new Dictionary<System.Int32,GameData.EquipData>();
				}
				int repeatedField;
				// The field number is saved so that TryReadFieldHeader below consumes the next
				// header only if it carries this same number. Otherwise that header is left in
				// place for the outer while loop to read.
				repeatedField = reader.FieldNumber;
				// If field-18 entries are split by some other field, this case runs again and
				// appends to the dictionary stored by the first run.
				do {
					Dictionary<System.Int32,GameData.EquipData> target = items;
					KeyValuePair<System.Int32,GameData.EquipData> emptyPair = default(KeyValuePair<System.Int32,GameData.EquipData>);
					KeyValuePair<System.Int32,GameData.EquipData> seed = emptyPair;
					// StartSubItem reads the length prefix and caps the reader to it, so the pair
					// reader's loop stops at the end of this one entry; EndSubItem lifts the cap
					// again.
					SubItemToken token = ProtoReader.StartSubItem(reader);
					// The seed is the default pair, with key 0 and a null value. An entry with no
					// key field therefore lands under key 0, and one with no value field stores
					// null.
					KeyValuePair<System.Int32,GameData.EquipData> entry = Read(seed, reader);
					// The pair is then added through ICollection.Add, which on a Dictionary throws
					// ArgumentException when the key is already present. A stream that repeats a
					// key for this field fails, and so does reading into a unit whose dictionary
					// already holds that key.
					ProtoReader.EndSubItem(token, reader);
					((ICollection<KeyValuePair<System.Int32,GameData.EquipData>>)target).Add(entry);
				} while (reader.TryReadFieldHeader(repeatedField));
				// existing still points to the original dictionary, so the two are equal only when
				// that dictionary was non-null and was filled in place, and then nothing needs
				// storing. Example: if _equipList was null and two entries are read, items is a
				// new two-entry dictionary and existing is null, so the field is set to items.
				existing = (existing == items) ? null : items;
				if (existing != null)
				{
					obj._equipList = existing;
				}
			}
			break;
		case 19:
			if(obj==null){GameData.UnitData created=new GameData.UnitData();ProtoReader.NoteObject(created, reader);obj=created;}
			{
				Dictionary<System.Int32,GameData.SkillData> items=default(Dictionary<System.Int32,GameData.SkillData>);
				items = obj._skillList;
				Dictionary<System.Int32,GameData.SkillData> existing=items;
				if (items == null)
				{
					items = new Dictionary<System.Int32,GameData.SkillData>();
				}
				int repeatedField;
				repeatedField = reader.FieldNumber;
				do {
					Dictionary<System.Int32,GameData.SkillData> target = items;
					KeyValuePair<System.Int32,GameData.SkillData> emptyPair = default(KeyValuePair<System.Int32,GameData.SkillData>);
					KeyValuePair<System.Int32,GameData.SkillData> seed = emptyPair;
					SubItemToken token = ProtoReader.StartSubItem(reader);
					KeyValuePair<System.Int32,GameData.SkillData> entry = Read(seed, reader);
					ProtoReader.EndSubItem(token, reader);
					((ICollection<KeyValuePair<System.Int32,GameData.SkillData>>)target).Add(entry);
				} while (reader.TryReadFieldHeader(repeatedField));
				// Same rule as for the equipment dictionary: the field is assigned only when a new
				// dictionary had to be created.
				existing = (existing == items) ? null : items;
				if (existing != null)
				{
					obj._skillList = existing;
				}
			}
			break;
		case 20:
			if(obj==null){GameData.UnitData created=new GameData.UnitData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._stackedCon = reader.ReadSingle();
			break;
		case 21:
			if(obj==null){GameData.UnitData created=new GameData.UnitData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._stackedInt = reader.ReadSingle();
			break;
		default:
			if(obj==null){GameData.UnitData created=new GameData.UnitData();ProtoReader.NoteObject(created, reader);obj=created;}
			reader.SkipField();
			break;
		}
		if(obj==null){GameData.UnitData created=new GameData.UnitData();ProtoReader.NoteObject(created, reader);obj=created;}
		return obj;
	}
	/// <summary>
	/// Writes a party as its member dictionary (field 1), three Int32 varints (2 leader, 3
	/// townWave, 4 restTime) and the Int32-to-Int32 dungeonBook dictionary (field 5). Members are
	/// full UnitData records, so each member entry nests a unit sub-message inside the pair
	/// sub-message.
	/// </summary>
	private static void Write(GameData.PartyData obj, ProtoBuf.ProtoWriter writer)
	{
		if(obj.GetType()!=typeof(GameData.PartyData)){ThrowUnexpectedSubtype(typeof(GameData.PartyData), obj.GetType());}
		{
				Dictionary<System.Int32,GameData.UnitData> items = default(Dictionary<System.Int32,GameData.UnitData>);
				items=(Dictionary<System.Int32,GameData.UnitData>)obj._members;
				if(items != null)				
				{
					Dictionary<System.Int32,GameData.UnitData> source = items;
					foreach(KeyValuePair<System.Int32,GameData.UnitData> pair in source)
					{
						ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
						SubItemToken token = ProtoWriter.StartSubItem(null, writer);
						// This call resolves to the pair overload. It writes the key and then the
						// unit, whose own dictionaries add further levels of sub-messages.
						Write(pair, writer);
						ProtoWriter.EndSubItem(token, writer);
					}
				}
		}
		System.Int32 leader = obj._leader;
		if(leader!=default(System.Int32)){ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(leader, writer);}
		System.Int32 townWave = obj._townWave;
		if(townWave!=default(System.Int32)){ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		ProtoWriter.WriteInt32(townWave, writer);}
		System.Int32 restTime = obj._restTime;
		if(restTime!=default(System.Int32)){ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
		ProtoWriter.WriteInt32(restTime, writer);}
		{
				Dictionary<System.Int32,System.Int32> items = default(Dictionary<System.Int32,System.Int32>);
				// A null or empty dungeonBook writes no field-5 records at all.
				items=(Dictionary<System.Int32,System.Int32>)obj._dungeonBook;
				if(items != null)				
				{
					Dictionary<System.Int32,System.Int32> source = items;
					foreach(KeyValuePair<System.Int32,System.Int32> pair in source)
					{
						// Each dungeonBook entry is a short pair. For example, key 3 with value 7
						// gives 0x2A 0x04 0x08 0x03 0x10 0x07: the header for field 5, a length of
						// 4, then the two varint fields.
						ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
						SubItemToken token = ProtoWriter.StartSubItem(null, writer);
						Write(pair, writer);
						ProtoWriter.EndSubItem(token, writer);
					}
				}
		}
	}
	/// <summary>
	/// Reads a party with the same numbering as its writer. Fields 1 and 5 use the same
	/// repeated-pair loop as the unit's dictionaries, with the same duplicate-key rule and the same
	/// assign-only-if-new rule.
	/// </summary>
	private static GameData.PartyData Read(GameData.PartyData obj, ProtoBuf.ProtoReader reader)
	{
		int field;
		while((field=reader.ReadFieldHeader())>0)switch(field){
		case 1:
			if(obj==null){GameData.PartyData created=new GameData.PartyData();ProtoReader.NoteObject(created, reader);obj=created;}
			{
				Dictionary<System.Int32,GameData.UnitData> items=default(Dictionary<System.Int32,GameData.UnitData>);
				items = obj._members;
				Dictionary<System.Int32,GameData.UnitData> existing=items;
				if (items == null)
				{
					items = new Dictionary<System.Int32,GameData.UnitData>();
				}
				int repeatedField;
				// As in the unit reader, only consecutive headers with this number are consumed
				// inside the loop; a different number returns control to the outer switch.
				repeatedField = reader.FieldNumber;
				do {
					Dictionary<System.Int32,GameData.UnitData> target = items;
					KeyValuePair<System.Int32,GameData.UnitData> emptyPair = default(KeyValuePair<System.Int32,GameData.UnitData>);
					KeyValuePair<System.Int32,GameData.UnitData> seed = emptyPair;
					SubItemToken token = ProtoReader.StartSubItem(reader);
					KeyValuePair<System.Int32,GameData.UnitData> entry = Read(seed, reader);
					ProtoReader.EndSubItem(token, reader);
					((ICollection<KeyValuePair<System.Int32,GameData.UnitData>>)target).Add(entry);
				} while (reader.TryReadFieldHeader(repeatedField));
				existing = (existing == items) ? null : items;
				if (existing != null)
				{
					obj._members = existing;
				}
			}
			break;
		case 2:
			if(obj==null){GameData.PartyData created=new GameData.PartyData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._leader = reader.ReadInt32();
			break;
		case 3:
			if(obj==null){GameData.PartyData created=new GameData.PartyData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._townWave = reader.ReadInt32();
			break;
		case 4:
			if(obj==null){GameData.PartyData created=new GameData.PartyData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._restTime = reader.ReadInt32();
			break;
		case 5:
			if(obj==null){GameData.PartyData created=new GameData.PartyData();ProtoReader.NoteObject(created, reader);obj=created;}
			{
				Dictionary<System.Int32,System.Int32> items=default(Dictionary<System.Int32,System.Int32>);
				items = obj._dungeonBook;
				Dictionary<System.Int32,System.Int32> existing=items;
				if (items == null)
				{
					items = new Dictionary<System.Int32,System.Int32>();
				}
				int repeatedField;
				repeatedField = reader.FieldNumber;
				do {
					Dictionary<System.Int32,System.Int32> target = items;
					KeyValuePair<System.Int32,System.Int32> emptyPair = default(KeyValuePair<System.Int32,System.Int32>);
					KeyValuePair<System.Int32,System.Int32> seed = emptyPair;
					SubItemToken token = ProtoReader.StartSubItem(reader);
					KeyValuePair<System.Int32,System.Int32> entry = Read(seed, reader);
					ProtoReader.EndSubItem(token, reader);
					((ICollection<KeyValuePair<System.Int32,System.Int32>>)target).Add(entry);
				} while (reader.TryReadFieldHeader(repeatedField));
				existing = (existing == items) ? null : items;
				if (existing != null)
				{
					obj._dungeonBook = existing;
				}
			}
			break;
		default:
			if(obj==null){GameData.PartyData created=new GameData.PartyData();ProtoReader.NoteObject(created, reader);obj=created;}
			reader.SkipField();
			break;
		}
		if(obj==null){GameData.PartyData created=new GameData.PartyData();ProtoReader.NoteObject(created, reader);obj=created;}
		return obj;
	}
	/// <summary>
	/// Writes the whole save record: the party dictionary (1), the farm list of units (2), the
	/// inventory slot list (3), gold and restTime (4, 5), the item and unit book dictionaries (6,
	/// 7), a single tower unit (8), the coin box dictionary (9) and four numbers (10 to 13). Lists
	/// are written like dictionaries, one sub-message per element, but each element is the record
	/// itself with no key-value wrapper.
	/// </summary>
	private static void Write(GameData.SaveData obj, ProtoBuf.ProtoWriter writer)
	{
		if(obj.GetType()!=typeof(GameData.SaveData)){ThrowUnexpectedSubtype(typeof(GameData.SaveData), obj.GetType());}
		{
				Dictionary<System.Int32,GameData.PartyData> items = default(Dictionary<System.Int32,GameData.PartyData>);
				items=(Dictionary<System.Int32,GameData.PartyData>)obj._partyList;
				if(items != null)				
				{
					Dictionary<System.Int32,GameData.PartyData> source = items;
					foreach(KeyValuePair<System.Int32,GameData.PartyData> pair in source)
					{
						ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
						SubItemToken token = ProtoWriter.StartSubItem(null, writer);
						Write(pair, writer);
						ProtoWriter.EndSubItem(token, writer);
					}
				}
		}
		{
				List<GameData.UnitData> items = default(List<GameData.UnitData>);
				items=(List<GameData.UnitData>)obj._farmList;
				if(items != null)				
				{
					List<GameData.UnitData> source = items;
					// Each element is passed straight to the UnitData writer, which calls
					// GetType() on it, so every element of _farmList must be non-null. No null
					// check is made on the elements.
					foreach(GameData.UnitData unit in source)
					{
						ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
						SubItemToken token = ProtoWriter.StartSubItem(unit, writer);
						Write(unit, writer);
						ProtoWriter.EndSubItem(token, writer);
					}
				}
		}
		{
				List<GameData.SlotData> items = default(List<GameData.SlotData>);
				items=(List<GameData.SlotData>)obj._inventory;
				if(items != null)				
				{
					List<GameData.SlotData> source = items;
					// The same applies to _inventory: each slot is written as field 3 and must be
					// non-null.
					foreach(GameData.SlotData slot in source)
					{
						ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
						SubItemToken token = ProtoWriter.StartSubItem(slot, writer);
						Write(slot, writer);
						ProtoWriter.EndSubItem(token, writer);
					}
				}
		}
		System.Int32 gold = obj._gold;
		if(gold!=default(System.Int32)){ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
		ProtoWriter.WriteInt32(gold, writer);}
		System.Int32 restTime = obj._restTime;
		if(restTime!=default(System.Int32)){ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
		ProtoWriter.WriteInt32(restTime, writer);}
		{
				Dictionary<System.Int32,System.Boolean> items = default(Dictionary<System.Int32,System.Boolean>);
				// _itemBook and _unitBook share one pair type and one writer and are told apart
				// only by field numbers 6 and 7. Swapping those numbers would swap the two books
				// on load.
				items=(Dictionary<System.Int32,System.Boolean>)obj._itemBook;
				if(items != null)				
				{
					Dictionary<System.Int32,System.Boolean> source = items;
					foreach(KeyValuePair<System.Int32,System.Boolean> pair in source)
					{
						ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
						SubItemToken token = ProtoWriter.StartSubItem(null, writer);
						Write(pair, writer);
						ProtoWriter.EndSubItem(token, writer);
					}
				}
		}
		{
				Dictionary<System.Int32,System.Boolean> items = default(Dictionary<System.Int32,System.Boolean>);
				items=(Dictionary<System.Int32,System.Boolean>)obj._unitBook;
				if(items != null)				
				{
					Dictionary<System.Int32,System.Boolean> source = items;
					foreach(KeyValuePair<System.Int32,System.Boolean> pair in source)
					{
						ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
						SubItemToken token = ProtoWriter.StartSubItem(null, writer);
						Write(pair, writer);
						ProtoWriter.EndSubItem(token, writer);
					}
				}
		}
		{
				// The tower is a single optional sub-message. When it is null nothing is written,
				// and reading then leaves the field as the new SaveData holds it.
				GameData.UnitData tower = obj._tower;
				if(tower != null)				
				{
					ProtoWriter.WriteFieldHeader(8, WireType.String, writer);
					SubItemToken token = ProtoWriter.StartSubItem(tower, writer);
					Write(tower, writer);
					ProtoWriter.EndSubItem(token, writer);
				}
		}
		{
				Dictionary<System.Int32,GameData.UnitData> items = default(Dictionary<System.Int32,GameData.UnitData>);
				// Coin boxes reuse the Int32-to-UnitData pair writer used for party members, so
				// each value is a complete unit record with its own nested dictionaries.
				items=(Dictionary<System.Int32,GameData.UnitData>)obj._coinBoxList;
				if(items != null)				
				{
					Dictionary<System.Int32,GameData.UnitData> source = items;
					foreach(KeyValuePair<System.Int32,GameData.UnitData> pair in source)
					{
						ProtoWriter.WriteFieldHeader(9, WireType.String, writer);
						SubItemToken token = ProtoWriter.StartSubItem(null, writer);
						Write(pair, writer);
						ProtoWriter.EndSubItem(token, writer);
					}
				}
		}
		System.Int32 maxLeaderLevel = obj._maxLeaderLevel;
		if(maxLeaderLevel!=default(System.Int32)){ProtoWriter.WriteFieldHeader(10, WireType.Variant, writer);
		ProtoWriter.WriteInt32(maxLeaderLevel, writer);}
		// Fields 11 and 12 are taken from AutoIncreaseID and collectCoinCount rather than from
		// underscore-named fields, and they follow the same skip-when-zero rule.
		System.Int32 autoIncreaseID = obj.AutoIncreaseID;
		if(autoIncreaseID!=default(System.Int32)){ProtoWriter.WriteFieldHeader(11, WireType.Variant, writer);
		ProtoWriter.WriteInt32(autoIncreaseID, writer);}
		// collectCoinCount is Int64 and is written with WriteInt64, so values beyond the Int32
		// range keep their full width; Read uses ReadInt64 to match.
		System.Int64 collectCoinCount = obj.collectCoinCount;
		if(collectCoinCount!=default(System.Int64)){ProtoWriter.WriteFieldHeader(12, WireType.Variant, writer);
		ProtoWriter.WriteInt64(collectCoinCount, writer);}
		System.Int32 diamond = obj._diamond;
		if(diamond!=default(System.Int32)){ProtoWriter.WriteFieldHeader(13, WireType.Variant, writer);
		ProtoWriter.WriteInt32(diamond, writer);}
	}
	/// <summary>
	/// Reads a save record with the same numbering as its writer. It can start from an existing
	/// SaveData and merge into it, in which case lists are appended to and the dictionaries must
	/// not already hold the incoming keys.
	/// </summary>
	private static GameData.SaveData Read(GameData.SaveData obj, ProtoBuf.ProtoReader reader)
	{
		int field;
		while((field=reader.ReadFieldHeader())>0)switch(field){
		case 1:
			// As in the other readers, the SaveData is created on the first field of any number,
			// so every case begins with the same lazy creation.
			if(obj==null){GameData.SaveData created=new GameData.SaveData();ProtoReader.NoteObject(created, reader);obj=created;}
			{
				Dictionary<System.Int32,GameData.PartyData> items=default(Dictionary<System.Int32,GameData.PartyData>);
				items = obj._partyList;
				Dictionary<System.Int32,GameData.PartyData> existing=items;
				if (items == null)
				{
					items = new Dictionary<System.Int32,GameData.PartyData>();
				}
				int repeatedField;
				repeatedField = reader.FieldNumber;
				do {
					Dictionary<System.Int32,GameData.PartyData> target = items;
					KeyValuePair<System.Int32,GameData.PartyData> emptyPair = default(KeyValuePair<System.Int32,GameData.PartyData>);
					KeyValuePair<System.Int32,GameData.PartyData> seed = emptyPair;
					SubItemToken token = ProtoReader.StartSubItem(reader);
					KeyValuePair<System.Int32,GameData.PartyData> entry = Read(seed, reader);
					ProtoReader.EndSubItem(token, reader);
					((ICollection<KeyValuePair<System.Int32,GameData.PartyData>>)target).Add(entry);
				} while (reader.TryReadFieldHeader(repeatedField));
				existing = (existing == items) ? null : items;
				if (existing != null)
				{
					obj._partyList = existing;
				}
			}
			break;
		case 2:
			if(obj==null){GameData.SaveData created=new GameData.SaveData();ProtoReader.NoteObject(created, reader);obj=created;}
			{
				List<GameData.UnitData> items=default(List<GameData.UnitData>);
				items = obj._farmList;
				List<GameData.UnitData> existing=items;
				if (items == null)
				{
					items = new List<GameData.UnitData>();
				}
				int repeatedField;
				repeatedField = reader.FieldNumber;
				do {
					List<GameData.UnitData> target = items;
					SubItemToken token = ProtoReader.StartSubItem(reader);
					// List elements are read with a null seed, so each one becomes a new UnitData
					// rather than a merge into an existing element.
					GameData.UnitData entry = Read((GameData.UnitData)null, reader);
					ProtoReader.EndSubItem(token, reader);
					// List.Add accepts repeated content, so unlike the dictionary runs this loop
					// cannot fail on a duplicate.
					target.Add(entry);
				} while (reader.TryReadFieldHeader(repeatedField));
				existing = (existing == items) ? null : items;
				if (existing != null)
				{
					obj._farmList = existing;
				}
			}
			break;
		case 3:
			if(obj==null){GameData.SaveData created=new GameData.SaveData();ProtoReader.NoteObject(created, reader);obj=created;}
			{
				List<GameData.SlotData> items=default(List<GameData.SlotData>);
				items = obj._inventory;
				List<GameData.SlotData> existing=items;
				if (items == null)
				{
					items = new List<GameData.SlotData>();
				}
				int repeatedField;
				repeatedField = reader.FieldNumber;
				do {
					List<GameData.SlotData> target = items;
					SubItemToken token = ProtoReader.StartSubItem(reader);
					GameData.SlotData entry = Read((GameData.SlotData)null, reader);
					ProtoReader.EndSubItem(token, reader);
					target.Add(entry);
				} while (reader.TryReadFieldHeader(repeatedField));
				existing = (existing == items) ? null : items;
				if (existing != null)
				{
					obj._inventory = existing;
				}
			}
			break;
		case 4:
			if(obj==null){GameData.SaveData created=new GameData.SaveData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._gold = reader.ReadInt32();
			break;
		case 5:
			if(obj==null){GameData.SaveData created=new GameData.SaveData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._restTime = reader.ReadInt32();
			break;
		case 6:
			if(obj==null){GameData.SaveData created=new GameData.SaveData();ProtoReader.NoteObject(created, reader);obj=created;}
			{
				Dictionary<System.Int32,System.Boolean> items=default(Dictionary<System.Int32,System.Boolean>);
				items = obj._itemBook;
				Dictionary<System.Int32,System.Boolean> existing=items;
				if (items == null)
				{
					items = new Dictionary<System.Int32,System.Boolean>();
				}
				int repeatedField;
				repeatedField = reader.FieldNumber;
				do {
					Dictionary<System.Int32,System.Boolean> target = items;
					KeyValuePair<System.Int32,System.Boolean> emptyPair = default(KeyValuePair<System.Int32,System.Boolean>);
					KeyValuePair<System.Int32,System.Boolean> seed = emptyPair;
					SubItemToken token = ProtoReader.StartSubItem(reader);
					KeyValuePair<System.Int32,System.Boolean> entry = Read(seed, reader);
					ProtoReader.EndSubItem(token, reader);
					((ICollection<KeyValuePair<System.Int32,System.Boolean>>)target).Add(entry);
				} while (reader.TryReadFieldHeader(repeatedField));
				existing = (existing == items) ? null : items;
				if (existing != null)
				{
					obj._itemBook = existing;
				}
			}
			break;
		case 7:
			if(obj==null){GameData.SaveData created=new GameData.SaveData();ProtoReader.NoteObject(created, reader);obj=created;}
			{
				Dictionary<System.Int32,System.Boolean> items=default(Dictionary<System.Int32,System.Boolean>);
				items = obj._unitBook;
				Dictionary<System.Int32,System.Boolean> existing=items;
				if (items == null)
				{
					items = new Dictionary<System.Int32,System.Boolean>();
				}
				int repeatedField;
				repeatedField = reader.FieldNumber;
				do {
					Dictionary<System.Int32,System.Boolean> target = items;
					KeyValuePair<System.Int32,System.Boolean> emptyPair = default(KeyValuePair<System.Int32,System.Boolean>);
					KeyValuePair<System.Int32,System.Boolean> seed = emptyPair;
					SubItemToken token = ProtoReader.StartSubItem(reader);
					KeyValuePair<System.Int32,System.Boolean> entry = Read(seed, reader);
					ProtoReader.EndSubItem(token, reader);
					((ICollection<KeyValuePair<System.Int32,System.Boolean>>)target).Add(entry);
				} while (reader.TryReadFieldHeader(repeatedField));
				existing = (existing == items) ? null : items;
				if (existing != null)
				{
					obj._unitBook = existing;
				}
			}
			break;
		case 8:
			if(obj==null){GameData.SaveData created=new GameData.SaveData();ProtoReader.NoteObject(created, reader);obj=created;}
			// Unlike list elements, the tower is read into the existing _tower when there is one.
			// Fields present in the stream overwrite it, while absent ones keep their old values.
			GameData.UnitData currentTower = obj._tower;
			SubItemToken towerToken = ProtoReader.StartSubItem(reader);
			GameData.UnitData readTower = Read(currentTower, reader);
			ProtoReader.EndSubItem(towerToken, reader);
			// The UnitData reader never returns null, so newTower is always set and the field is
			// always assigned; when _tower was already present, this stores the same instance
			// again.
			GameData.UnitData newTower = (readTower == null) ? null : readTower;
			if (newTower != null)
			{
				obj._tower = newTower;
			}
			break;
		case 9:
			if(obj==null){GameData.SaveData created=new GameData.SaveData();ProtoReader.NoteObject(created, reader);obj=created;}
			{
				Dictionary<System.Int32,GameData.UnitData> items=default(Dictionary<System.Int32,GameData.UnitData>);
				items = obj._coinBoxList;
				Dictionary<System.Int32,GameData.UnitData> existing=items;
				if (items == null)
				{
					items = new Dictionary<System.Int32,GameData.UnitData>();
				}
				int repeatedField;
				repeatedField = reader.FieldNumber;
				do {
					Dictionary<System.Int32,GameData.UnitData> target = items;
					KeyValuePair<System.Int32,GameData.UnitData> emptyPair = default(KeyValuePair<System.Int32,GameData.UnitData>);
					KeyValuePair<System.Int32,GameData.UnitData> seed = emptyPair;
					SubItemToken token = ProtoReader.StartSubItem(reader);
					KeyValuePair<System.Int32,GameData.UnitData> entry = Read(seed, reader);
					ProtoReader.EndSubItem(token, reader);
					((ICollection<KeyValuePair<System.Int32,GameData.UnitData>>)target).Add(entry);
				} while (reader.TryReadFieldHeader(repeatedField));
				existing = (existing == items) ? null : items;
				if (existing != null)
				{
					obj._coinBoxList = existing;
				}
			}
			break;
		case 10:
			if(obj==null){GameData.SaveData created=new GameData.SaveData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._maxLeaderLevel = reader.ReadInt32();
			break;
		case 11:
			if(obj==null){GameData.SaveData created=new GameData.SaveData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj.AutoIncreaseID = reader.ReadInt32();
			break;
		case 12:
			if(obj==null){GameData.SaveData created=new GameData.SaveData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj.collectCoinCount = reader.ReadInt64();
			break;
		case 13:
			if(obj==null){GameData.SaveData created=new GameData.SaveData();ProtoReader.NoteObject(created, reader);obj=created;}
			obj._diamond = reader.ReadInt32();
			break;
		default:
			if(obj==null){GameData.SaveData created=new GameData.SaveData();ProtoReader.NoteObject(created, reader);obj=created;}
			reader.SkipField();
			break;
		}
		// A SaveData message with no fields at all still yields a new, empty SaveData rather than
		// null.
		if(obj==null){GameData.SaveData created=new GameData.SaveData();ProtoReader.NoteObject(created, reader);obj=created;}
		return obj;
	}
	/// <summary>
	/// Writes one equipment dictionary entry. The key is always written as field 1, even when it is
	/// 0, and the value goes out as a nested field-2 sub-message only when it is not null.
	/// </summary>
	private static void Write(KeyValuePair<System.Int32,GameData.EquipData> pair, ProtoBuf.ProtoWriter writer)
	{
		System.Int32 key;
		key=pair.Key;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(key, writer);
		GameData.EquipData value;
		value=pair.Value;
		// A null value writes only the key. On reading, the default seed leaves the value null, so
		// a null entry comes back as null.
		if(value == null)		
		{}
		else
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(value, writer);
			Write(value, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}
	/// <summary>
	/// Rebuilds one key-value pair from the sub-message that the caller has already opened with
	/// StartSubItem. Because a KeyValuePair cannot be changed, the key and value are tracked in
	/// locals and a new pair is built at the end.
	/// </summary>
	private static KeyValuePair<System.Int32,GameData.EquipData> Read(KeyValuePair<System.Int32,GameData.EquipData> pair, ProtoBuf.ProtoReader reader)
	{
		// The incoming pair is the starting point: fields missing from the stream keep the seed's
		// key or value, which for the default seed means key 0 and a null value.
		System.Int32 key = pair.Key;
		GameData.EquipData value = pair.Value;
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
			switch (field)
			{
			case 1:
			{
				key = reader.ReadInt32();
			}
			break;
			case 2:
			{
				GameData.EquipData current=value;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				// When the seed carries a value, field 2 is merged into that same EquipData
				// object; with a null value, the EquipData reader creates a fresh one.
				GameData.EquipData read = Read(current, reader);
				ProtoReader.EndSubItem(token, reader);
				GameData.EquipData result = (read == null) ? null : read;
				if (result != null)
				{
					value = result;
				}
			}
			break;
			default:
			{
				reader.SkipField();
			}
			break;
			}
		// Example: the bytes 0x08 0x05 0x12 0x02 0x08 0x07 read as key 5, then a two-byte
		// EquipData sub-message with code 7, giving the pair (5, EquipData with code 7).
		pair = new KeyValuePair<System.Int32,GameData.EquipData>(key, value);
		return pair;
	}
	/// <summary>
	/// Skill entries use the same layout: the key as field 1 and a non-null SkillData value as
	/// sub-message field 2.
	/// </summary>
	private static void Write(KeyValuePair<System.Int32,GameData.SkillData> pair, ProtoBuf.ProtoWriter writer)
	{
		System.Int32 key;
		key=pair.Key;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(key, writer);
		GameData.SkillData value;
		value=pair.Value;
		if(value == null)		
		{}
		else
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(value, writer);
			Write(value, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}
	/// <summary>
	/// Mirror of the equipment pair reader for skills. A repeated field 2 inside one entry merges
	/// into the value read so far, because the updated value is passed back in as current.
	/// </summary>
	private static KeyValuePair<System.Int32,GameData.SkillData> Read(KeyValuePair<System.Int32,GameData.SkillData> pair, ProtoBuf.ProtoReader reader)
	{
		System.Int32 key = pair.Key;
		GameData.SkillData value = pair.Value;
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
			switch (field)
			{
			case 1:
			{
				key = reader.ReadInt32();
			}
			break;
			case 2:
			{
				GameData.SkillData current=value;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				GameData.SkillData read = Read(current, reader);
				ProtoReader.EndSubItem(token, reader);
				GameData.SkillData result = (read == null) ? null : read;
				if (result != null)
				{
					value = result;
				}
			}
			break;
			default:
			{
				reader.SkipField();
			}
			break;
			}
		pair = new KeyValuePair<System.Int32,GameData.SkillData>(key, value);
		return pair;
	}
	/// <summary>
	/// Unit entries serve both party members and coin boxes. A null unit value is left out and
	/// comes back as null.
	/// </summary>
	private static void Write(KeyValuePair<System.Int32,GameData.UnitData> pair, ProtoBuf.ProtoWriter writer)
	{
		System.Int32 key;
		key=pair.Key;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(key, writer);
		GameData.UnitData value;
		value=pair.Value;
		if(value == null)		
		{}
		else
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(value, writer);
			Write(value, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}
	/// <summary>
	/// Reads a unit entry. The nested unit can hold equipment and skill dictionaries, so this call
	/// recurses through the unit reader into the equipment and skill pair readers.
	/// </summary>
	private static KeyValuePair<System.Int32,GameData.UnitData> Read(KeyValuePair<System.Int32,GameData.UnitData> pair, ProtoBuf.ProtoReader reader)
	{
		System.Int32 key = pair.Key;
		GameData.UnitData value = pair.Value;
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
			switch (field)
			{
			case 1:
			{
				key = reader.ReadInt32();
			}
			break;
			case 2:
			{
				GameData.UnitData current=value;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				GameData.UnitData read = Read(current, reader);
				ProtoReader.EndSubItem(token, reader);
				GameData.UnitData result = (read == null) ? null : read;
				if (result != null)
				{
					value = result;
				}
			}
			break;
			default:
			{
				reader.SkipField();
			}
			break;
			}
		pair = new KeyValuePair<System.Int32,GameData.UnitData>(key, value);
		return pair;
	}
	/// <summary>
	/// Int32-to-Int32 entries write both key and value unconditionally, so a value of 0 still takes
	/// two bytes (0x10 0x00).
	/// </summary>
	private static void Write(KeyValuePair<System.Int32,System.Int32> pair, ProtoBuf.ProtoWriter writer)
	{
		System.Int32 key;
		key=pair.Key;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(key, writer);
		System.Int32 value;
		value=pair.Value;
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(value, writer);
	}
	/// <summary>
	/// Both fields default to 0 when absent, so an empty sub-message reads as the pair (0, 0).
	/// </summary>
	private static KeyValuePair<System.Int32,System.Int32> Read(KeyValuePair<System.Int32,System.Int32> pair, ProtoBuf.ProtoReader reader)
	{
		System.Int32 key = pair.Key;
		System.Int32 value = pair.Value;
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
			switch (field)
			{
			case 1:
			{
				key = reader.ReadInt32();
			}
			break;
			case 2:
			{
				value = reader.ReadInt32();
			}
			break;
			default:
			{
				reader.SkipField();
			}
			break;
			}
		pair = new KeyValuePair<System.Int32,System.Int32>(key, value);
		return pair;
	}
	/// <summary>
	/// Party entries nest a whole PartyData, whose members nest units, so a single SaveData party
	/// entry can hold several levels of sub-messages.
	/// </summary>
	private static void Write(KeyValuePair<System.Int32,GameData.PartyData> pair, ProtoBuf.ProtoWriter writer)
	{
		System.Int32 key;
		key=pair.Key;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(key, writer);
		GameData.PartyData value;
		value=pair.Value;
		if(value == null)		
		{}
		else
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(value, writer);
			Write(value, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}
	/// <summary>
	/// Reads a party entry. As with the other object-valued pairs, a missing field 2 leaves the
	/// value null.
	/// </summary>
	private static KeyValuePair<System.Int32,GameData.PartyData> Read(KeyValuePair<System.Int32,GameData.PartyData> pair, ProtoBuf.ProtoReader reader)
	{
		System.Int32 key = pair.Key;
		GameData.PartyData value = pair.Value;
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
			switch (field)
			{
			case 1:
			{
				key = reader.ReadInt32();
			}
			break;
			case 2:
			{
				GameData.PartyData current=value;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				GameData.PartyData read = Read(current, reader);
				ProtoReader.EndSubItem(token, reader);
				GameData.PartyData result = (read == null) ? null : read;
				if (result != null)
				{
					value = result;
				}
			}
			break;
			default:
			{
				reader.SkipField();
			}
			break;
			}
		pair = new KeyValuePair<System.Int32,GameData.PartyData>(key, value);
		return pair;
	}
	/// <summary>
	/// Boolean entries write the key and then the value as a varint, 1 for true and 0 for false;
	/// false is written too.
	/// </summary>
	private static void Write(KeyValuePair<System.Int32,System.Boolean> pair, ProtoBuf.ProtoWriter writer)
	{
		System.Int32 key;
		key=pair.Key;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(key, writer);
		System.Boolean value;
		value=pair.Value;
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteBoolean(value, writer);
	}
	/// <summary>
	/// ReadBoolean reads the varint written above. A missing field 2 keeps the seed's value, which
	/// is false for the default pair.
	/// </summary>
	private static KeyValuePair<System.Int32,System.Boolean> Read(KeyValuePair<System.Int32,System.Boolean> pair, ProtoBuf.ProtoReader reader)
	{
		System.Int32 key = pair.Key;
		System.Boolean value = pair.Value;
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
			switch (field)
			{
			case 1:
			{
				key = reader.ReadInt32();
			}
			break;
			case 2:
			{
				value = reader.ReadBoolean();
			}
			break;
			default:
			{
				reader.SkipField();
			}
			break;
			}
		pair = new KeyValuePair<System.Int32,System.Boolean>(key, value);
		return pair;
	}

	/// <summary>
	/// Maps a runtime type to its key by its position in knownTypes. The match is on the exact
	/// type, so a subclass of a listed type is not found. A type missing from the table gets -1
	/// from Array.IndexOf, which matches no case in Serialize or Deserialize.
	/// </summary>
	protected override int GetKeyImpl(System.Type type)
	{
		return Array.IndexOf(knownTypes, type);
	}
	/// <summary>
	/// Dispatches a top-level write on the key from GetKeyImpl. Each case casts value to the type
	/// at that index in knownTypes, so a key that does not fit the value throws
	/// InvalidCastException; the KeyValuePair cases unbox the value.
	/// </summary>
	protected override void Serialize(int key, System.Object value, ProtoBuf.ProtoWriter writer)
	{
		switch (key)
		{
			case 0:
			{
				Write((GameData.EquipData)value, writer);
				break;
			}
			case 1:
			{
				Write((GameData.SkillData)value, writer);
				break;
			}
			case 2:
			{
				Write((GameData.SlotData)value, writer);
				break;
			}
			case 3:
			{
				Write((GameData.UnitData)value, writer);
				break;
			}
			case 4:
			{
				Write((GameData.PartyData)value, writer);
				break;
			}
			case 5:
			{
				Write((GameData.SaveData)value, writer);
				break;
			}
			case 6:
			{
				Write((KeyValuePair<System.Int32,GameData.EquipData>)value, writer);
				break;
			}
			case 7:
			{
				Write((KeyValuePair<System.Int32,GameData.SkillData>)value, writer);
				break;
			}
			case 8:
			{
				Write((KeyValuePair<System.Int32,GameData.UnitData>)value, writer);
				break;
			}
			case 9:
			{
				Write((KeyValuePair<System.Int32,System.Int32>)value, writer);
				break;
			}
			case 10:
			{
				Write((KeyValuePair<System.Int32,GameData.PartyData>)value, writer);
				break;
			}
			case 11:
			{
				Write((KeyValuePair<System.Int32,System.Boolean>)value, writer);
				break;
			}
			// An unknown key writes nothing and raises no error.
			default:
				break;
		}
	}
	/// <summary>
	/// Dispatches a top-level read. value is an existing instance to merge into, or null to create
	/// a new one. The class cases cast value directly, which passes null through so the typed
	/// readers create the object; the pair cases go through the helpers below because a null cannot
	/// be unboxed to a struct.
	/// </summary>
	protected override System.Object Deserialize(int key, System.Object value, ProtoBuf.ProtoReader reader)
	{
		switch (key)
		{
			case 0:
			{
				return Read((GameData.EquipData)value, reader);
			}
			case 1:
			{
				return Read((GameData.SkillData)value, reader);
			}
			case 2:
			{
				return Read((GameData.SlotData)value, reader);
			}
			case 3:
			{
				return Read((GameData.UnitData)value, reader);
			}
			case 4:
			{
				return Read((GameData.PartyData)value, reader);
			}
			case 5:
			{
				return Read((GameData.SaveData)value, reader);
			}
			// The pair result comes back boxed as object, and the caller has to unbox it to the
			// matching KeyValuePair type.
			case 6:
			{
				return ReadEquipEntry(value, reader);
			}
			case 7:
			{
				return ReadSkillEntry(value, reader);
			}
			case 8:
			{
				return ReadUnitEntry(value, reader);
			}
			case 9:
			{
				return ReadIntEntry(value, reader);
			}
			case 10:
			{
				return ReadPartyEntry(value, reader);
			}
			case 11:
			{
				return ReadBoolEntry(value, reader);
			}
			default:
				break;
		}
		// An unknown key reads nothing and returns null.
		return null;
	}
	/// <summary>
	/// Unboxes an existing pair to use as the seed, or uses the default pair when value is null;
	/// the result is boxed again for Deserialize. The helpers that follow use the same pattern for
	/// the other pair types.
	/// </summary>
	internal static System.Object ReadEquipEntry(System.Object value, ProtoBuf.ProtoReader reader)
	{
		if(value != null) return Read((KeyValuePair<System.Int32,GameData.EquipData>)value, reader);
		return Read(default(KeyValuePair<System.Int32,GameData.EquipData>), reader);
	}
	internal static System.Object ReadSkillEntry(System.Object value, ProtoBuf.ProtoReader reader)
	{
		if(value != null) return Read((KeyValuePair<System.Int32,GameData.SkillData>)value, reader);
		return Read(default(KeyValuePair<System.Int32,GameData.SkillData>), reader);
	}
	internal static System.Object ReadUnitEntry(System.Object value, ProtoBuf.ProtoReader reader)
	{
		if(value != null) return Read((KeyValuePair<System.Int32,GameData.UnitData>)value, reader);
		return Read(default(KeyValuePair<System.Int32,GameData.UnitData>), reader);
	}
	/// <summary>
	/// For Int32 pairs, the default seed is (0, 0), so an empty entry reads as that pair.
	/// </summary>
	internal static System.Object ReadIntEntry(System.Object value, ProtoBuf.ProtoReader reader)
	{
		if(value != null) return Read((KeyValuePair<System.Int32,System.Int32>)value, reader);
		return Read(default(KeyValuePair<System.Int32,System.Int32>), reader);
	}
	internal static System.Object ReadPartyEntry(System.Object value, ProtoBuf.ProtoReader reader)
	{
		if(value != null) return Read((KeyValuePair<System.Int32,GameData.PartyData>)value, reader);
		return Read(default(KeyValuePair<System.Int32,GameData.PartyData>), reader);
	}
	/// <summary>
	/// For Boolean pairs, the default seed is (0, false).
	/// </summary>
	internal static System.Object ReadBoolEntry(System.Object value, ProtoBuf.ProtoReader reader)
	{
		if(value != null) return Read((KeyValuePair<System.Int32,System.Boolean>)value, reader);
		return Read(default(KeyValuePair<System.Int32,System.Boolean>), reader);
	}

}
