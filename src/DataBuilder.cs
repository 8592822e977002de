/*
 * Serializes and deserializes a fixed tree of data classes, with Root at the top, to and from the
 * protocol buffer wire format, as a hand-written protobuf-net TypeModel. The library calls
 * GetKeyImpl to turn a Type into an index in knownTypes, then calls Serialize or Deserialize,
 * which switch on that index to a typed Write or Read overload. Write methods emit fields in
 * ascending field-number order and skip nulls, zeros and false. Nested objects and array elements
 * are written as length-delimited sub-items through the matching Write. Read methods loop over
 * field headers until the current message ends, create the target lazily, merge into any instance
 * passed in, and append repeated fields to existing arrays.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;
using Data;
using System.Collections.Generic;
/// <summary>
/// Holds no instance state; all work goes through the static Write and Read overloads, chosen by
/// the key that GetKeyImpl returns.
/// </summary>
public sealed class DataBuilder : TypeModel {
	public DataBuilder() { }
	/// <summary>
	/// The order of this array fixes each type's key, and the indexes must match the case numbers
	/// in Serialize and Deserialize. For example, Level sits at index 4, and case 4 casts to Level
	/// in both switches. Reordering or inserting a type without updating both switches sends
	/// objects to the wrong Write or Read.
	/// </summary>
	private static readonly Type[] knownTypes = new Type[] {
		typeof(Achievement), typeof(BoardCondition), typeof(Bubble), typeof(ClearCondition), typeof(Level),
		typeof(Options), typeof(Package), typeof(Root), typeof(TutorialData), typeof(UserData)
	};
	/// <summary>
	/// Writes Achievement's strings as length-delimited fields and successcount as a varint, under
	/// tags 1 to 5 and 100. A null string or a successcount of 0 emits nothing, so on reading that
	/// member keeps whatever value the target object already held.
	/// </summary>
	private static void Write(Achievement obj, ProtoWriter dest) {
		// Only an exact Achievement is accepted; any derived type is rejected through
		// ThrowUnexpectedSubtype before a byte is written. Every Write below starts with the same
		// check for its own type.
		if(obj.GetType() != typeof(Achievement)) ThrowUnexpectedSubtype(typeof(Achievement), obj.GetType());
		string text;
		if((null != (text = obj.title))) { // .title=1
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest); ProtoWriter.WriteString(text, dest);
		}
		if((null != (text = obj.successmethod))) { // .successmethod=2
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest); ProtoWriter.WriteString(text, dest);
		}
		if((null != (text = obj.successtarget))) { // .successtarget=3
			ProtoWriter.WriteFieldHeader(3, WireType.String, dest); ProtoWriter.WriteString(text, dest);
		}
		int number;
		// 0 is the skip value for ints. A negative count is still written, and as an Int32 varint
		// it takes ten bytes on the wire.
		if(0 != (number = obj.successcount)) { // .successcount=4
			ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest); ProtoWriter.WriteInt32(number, dest);
		}
		if((null != (text = obj.achievementkey))) { // .achievementkey=5
			ProtoWriter.WriteFieldHeader(5, WireType.String, dest); ProtoWriter.WriteString(text, dest);
		}
		if((null != (text = obj.key))) { // .key=100
			ProtoWriter.WriteFieldHeader(100, WireType.String, dest); ProtoWriter.WriteString(text, dest);
		}
	}
	/// <summary>
	/// Reads fields until ReadFieldHeader returns 0, which marks the end of the current sub-item or
	/// of the stream. obj may be an existing instance to merge into. When it is null, it is created
	/// on the first field and registered with NoteObject so the reader tracks it. A tag that
	/// appears twice keeps its last value.
	/// </summary>
	private static Achievement Read(Achievement obj, ProtoReader source) {
		int tag;
		string text;
		while((tag = source.ReadFieldHeader()) > 0) switch(tag) {
		case 1:
			if(null == obj) { obj = new Achievement(); ProtoReader.NoteObject(obj, source); }
			// A null string from the reader leaves the existing title in place; the other string
			// cases follow the same rule.
			if(null != (text = source.ReadString())) obj.title = text;
			continue;
		case 2:
			if(null == obj) { obj = new Achievement(); ProtoReader.NoteObject(obj, source); }
			if(null != (text = source.ReadString())) obj.successmethod = text;
			continue;
		case 3:
			if(null == obj) { obj = new Achievement(); ProtoReader.NoteObject(obj, source); }
			if(null != (text = source.ReadString())) obj.successtarget = text;
			continue;
		case 4:
			if(null == obj) { obj = new Achievement(); ProtoReader.NoteObject(obj, source); }
			obj.successcount = source.ReadInt32();
			continue;
		case 5:
			if(null == obj) { obj = new Achievement(); ProtoReader.NoteObject(obj, source); }
			if(null != (text = source.ReadString())) obj.achievementkey = text;
			continue;
		case 100:
			if(null == obj) { obj = new Achievement(); ProtoReader.NoteObject(obj, source); }
			if(null != (text = source.ReadString())) obj.key = text;
			continue;
		default:
			// An unknown field still forces creation of the object, so a message holding only
			// unrecognized fields yields an empty, non-null Achievement.
			if(null == obj) { obj = new Achievement(); ProtoReader.NoteObject(obj, source); }
			source.SkipField();
			continue;
		}
		// Covers a message with no fields at all, so the caller still receives a fresh Achievement
		// and this method never returns null.
		if(null == obj) { obj = new Achievement(); ProtoReader.NoteObject(obj, source); }
		return obj;
	}
	/// <summary>
	/// Each int array is written unpacked, with one header and one varint per element; for example,
	/// color = [3, 5] produces two field-1 entries. A null array and an empty array both write
	/// nothing.
	/// </summary>
	private static void Write(BoardCondition obj, ProtoWriter dest) {
		if(obj.GetType() != typeof(BoardCondition)) ThrowUnexpectedSubtype(typeof(BoardCondition), obj.GetType());
		int[] values;
		if((null != (values = obj.color))) { // .color=1
			foreach(int value in values) {
				ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest); ProtoWriter.WriteInt32(value, dest);
			}
		}
		if((null != (values = obj.startColor))) { // .startColor=2
			foreach(int value in values) {
				ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest); ProtoWriter.WriteInt32(value, dest);
			}
		}
		if((null != (values = obj.starScore))) { // .starScore=3
			foreach(int value in values) {
				ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest); ProtoWriter.WriteInt32(value, dest);
			}
		}
		if((null != (values = obj.item))) { // .item=4
			foreach(int value in values) {
				ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest); ProtoWriter.WriteInt32(value, dest);
			}
		}
		int number;
		if(0 != (number = obj.rewardCoin)) { // .rewardCoin=5
			ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest); ProtoWriter.WriteInt32(number, dest);
		}
	}
	/// <summary>
	/// Accepts both the packed and the unpacked encoding for the repeated int fields 1 to 4, and
	/// appends what it reads to any array already on obj.
	/// </summary>
	private static BoardCondition Read(BoardCondition obj, ProtoReader source) {
		int tag;
		while((tag = source.ReadFieldHeader()) > 0) switch(tag) {
		case 1:
			{
				if(null == obj) { obj = new BoardCondition(); ProtoReader.NoteObject(obj, source); }
				int[] oldArr = obj.color;
				int[] newArr;
				List<int> list = new List<int>();
				// Packed form: a single length-delimited field holding consecutive varints, read
				// until HasSubValue reports that the sub-item is exhausted. The token from
				// StartSubItem must go back to EndSubItem so the reader returns to the enclosing
				// message.
				if(source.WireType == WireType.String) {
					var token = ProtoReader.StartSubItem(source);
			        while(ProtoReader.HasSubValue(WireType.Variant, source)) list.Add(source.ReadInt32());
					ProtoReader.EndSubItem(token, source);
				} else {
					// Unpacked form: read this value, then keep consuming immediately following
					// headers that carry the same field number, so a run of entries is gathered in
					// one pass. A header for a different field ends the run, and the outer loop
					// handles it.
					int argFieldNumber = source.FieldNumber;
					do{ list.Add(source.ReadInt32());
					} while(source.TryReadFieldHeader(argFieldNumber));
				}
				// Appends rather than replaces. If color already holds [1, 2] and three values are
				// read, newArr has length 5 and holds 1, 2 followed by the three new values. Runs
				// of field 1 that are separated by other fields therefore concatenate.
				int oldLen = oldArr == null ? 0 : oldArr.Length;
				newArr = new int[oldLen + list.Count];
				if(oldLen != 0) oldArr.CopyTo(newArr,0);
				list.CopyTo(newArr,oldLen);
				obj.color = newArr;
			}
			continue;
		// Same read-and-append steps as field 1, applied to startColor; cases 3 and 4 repeat them
		// for starScore and item.
		case 2:
			{
				if(null == obj) { obj = new BoardCondition(); ProtoReader.NoteObject(obj, source); }
				int[] oldArr = obj.startColor;
				int[] newArr;
				List<int> list = new List<int>();
				if(source.WireType == WireType.String) {
					var token = ProtoReader.StartSubItem(source);
			        while(ProtoReader.HasSubValue(WireType.Variant, source)) list.Add(source.ReadInt32());
					ProtoReader.EndSubItem(token, source);
				} else {
					int argFieldNumber = source.FieldNumber;
					do{ list.Add(source.ReadInt32());
					} while(source.TryReadFieldHeader(argFieldNumber));
				}
				int oldLen = oldArr == null ? 0 : oldArr.Length;
				newArr = new int[oldLen + list.Count];
				if(oldLen != 0) oldArr.CopyTo(newArr,0);
				list.CopyTo(newArr,oldLen);
				obj.startColor = newArr;
			}
			continue;
		case 3:
			{
				if(null == obj) { obj = new BoardCondition(); ProtoReader.NoteObject(obj, source); }
				int[] oldArr = obj.starScore;
				int[] newArr;
				List<int> list = new List<int>();
				if(source.WireType == WireType.String) {
					var token = ProtoReader.StartSubItem(source);
			        while(ProtoReader.HasSubValue(WireType.Variant, source)) list.Add(source.ReadInt32());
					ProtoReader.EndSubItem(token, source);
				} else {
					int argFieldNumber = source.FieldNumber;
					do{ list.Add(source.ReadInt32());
					} while(source.TryReadFieldHeader(argFieldNumber));
				}
				int oldLen = oldArr == null ? 0 : oldArr.Length;
				newArr = new int[oldLen + list.Count];
				if(oldLen != 0) oldArr.CopyTo(newArr,0);
				list.CopyTo(newArr,oldLen);
				obj.starScore = newArr;
			}
			continue;
		case 4:
			{
				if(null == obj) { obj = new BoardCondition(); ProtoReader.NoteObject(obj, source); }
				int[] oldArr = obj.item;
				int[] newArr;
				List<int> list = new List<int>();
				if(source.WireType == WireType.String) {
					var token = ProtoReader.StartSubItem(source);
			        while(ProtoReader.HasSubValue(WireType.Variant, source)) list.Add(source.ReadInt32());
					ProtoReader.EndSubItem(token, source);
				} else {
					int argFieldNumber = source.FieldNumber;
					do{ list.Add(source.ReadInt32());
					} while(source.TryReadFieldHeader(argFieldNumber));
				}
				int oldLen = oldArr == null ? 0 : oldArr.Length;
				newArr = new int[oldLen + list.Count];
				if(oldLen != 0) oldArr.CopyTo(newArr,0);
				list.CopyTo(newArr,oldLen);
				obj.item = newArr;
			}
			continue;
		case 5:
			if(null == obj) { obj = new BoardCondition(); ProtoReader.NoteObject(obj, source); }
			// rewardCoin is a single varint, so a later occurrence overwrites an earlier one.
			obj.rewardCoin = source.ReadInt32();
			continue;
		default:
			if(null == obj) { obj = new BoardCondition(); ProtoReader.NoteObject(obj, source); }
			source.SkipField();
			continue;
		}
		if(null == obj) { obj = new BoardCondition(); ProtoReader.NoteObject(obj, source); }
		return obj;
	}
	/// <summary>
	/// Writes the four int members as varints under tags 1 to 4. Any member equal to 0 is left out,
	/// so a Bubble whose members are all zero becomes an empty message.
	/// </summary>
	private static void Write(Bubble obj, ProtoWriter dest) {
		if(obj.GetType() != typeof(Bubble)) ThrowUnexpectedSubtype(typeof(Bubble), obj.GetType());
		int number;
		if(0 != (number = obj.x)) { // .x=1
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest); ProtoWriter.WriteInt32(number, dest);
		}
		if(0 != (number = obj.y)) { // .y=2
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest); ProtoWriter.WriteInt32(number, dest);
		}
		if(0 != (number = obj.c)) { // .c=3
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest); ProtoWriter.WriteInt32(number, dest);
		}
		if(0 != (number = obj.t)) { // .t=4
			ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest); ProtoWriter.WriteInt32(number, dest);
		}
	}
	/// <summary>
	/// Mirrors Write: each tag sets one int and unknown tags are skipped. The order of the tags on
	/// the wire does not matter.
	/// </summary>
	private static Bubble Read(Bubble obj, ProtoReader source) {
		int tag;
		while((tag = source.ReadFieldHeader()) > 0) switch(tag) {
		case 1:
			if(null == obj) { obj = new Bubble(); ProtoReader.NoteObject(obj, source); }
			obj.x = source.ReadInt32();
			continue;
		case 2:
			if(null == obj) { obj = new Bubble(); ProtoReader.NoteObject(obj, source); }
			obj.y = source.ReadInt32();
			continue;
		case 3:
			if(null == obj) { obj = new Bubble(); ProtoReader.NoteObject(obj, source); }
			obj.c = source.ReadInt32();
			continue;
		case 4:
			if(null == obj) { obj = new Bubble(); ProtoReader.NoteObject(obj, source); }
			obj.t = source.ReadInt32();
			continue;
		default:
			if(null == obj) { obj = new Bubble(); ProtoReader.NoteObject(obj, source); }
			source.SkipField();
			continue;
		}
		if(null == obj) { obj = new Bubble(); ProtoReader.NoteObject(obj, source); }
		return obj;
	}
	/// <summary>
	/// Mixes int and bool members. A bool is written, as a varint, only when true, and an int only
	/// when non-zero, so false and 0 members are absent and a reader keeps the target's prior
	/// value.
	/// </summary>
	private static void Write(ClearCondition obj, ProtoWriter dest) {
		if(obj.GetType() != typeof(ClearCondition)) ThrowUnexpectedSubtype(typeof(ClearCondition), obj.GetType());
		int number;
		if(0 != (number = obj.moveCount)) { // .moveCount=1
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest); ProtoWriter.WriteInt32(number, dest);
		}
		bool flag;
		if(false != (flag = obj.isAllBurst)) { // .isAllBurst=2
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest); ProtoWriter.WriteBoolean(flag, dest);
		}
		if(false != (flag = obj.isGetBaby)) { // .isGetBaby=3
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest); ProtoWriter.WriteBoolean(flag, dest);
		}
		if(0 != (number = obj.getBabyCount)) { // .getBabyCount=4
			ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest); ProtoWriter.WriteInt32(number, dest);
		}
		if(false != (flag = obj.isKillWolf)) { // .isKillWolf=5
			ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest); ProtoWriter.WriteBoolean(flag, dest);
		}
		if(0 != (number = obj.wolfTurn)) { // .wolfTurn=6
			ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest); ProtoWriter.WriteInt32(number, dest);
		}
		if(0 != (number = obj.wolfBubbleCount)) { // .wolfBubbleCount=7
			ProtoWriter.WriteFieldHeader(7, WireType.Variant, dest); ProtoWriter.WriteInt32(number, dest);
		}
		if(false != (flag = obj.isGetCarrot)) { // .isGetCarrot=8
			ProtoWriter.WriteFieldHeader(8, WireType.Variant, dest); ProtoWriter.WriteBoolean(flag, dest);
		}
		if(0 != (number = obj.getCarrotCount)) { // .getCarrotCount=9
			ProtoWriter.WriteFieldHeader(9, WireType.Variant, dest); ProtoWriter.WriteInt32(number, dest);
		}
		if(0 != (number = obj.carrotTotalCount)) { // .carrotTotalCount=10
			ProtoWriter.WriteFieldHeader(10, WireType.Variant, dest); ProtoWriter.WriteInt32(number, dest);
		}
	}
	/// <summary>
	/// Each case assigns one member independently, with booleans coming back through ReadBoolean. A
	/// ClearCondition passed in keeps every member whose tag does not appear.
	/// </summary>
	private static ClearCondition Read(ClearCondition obj, ProtoReader source) {
		int tag;
		while((tag = source.ReadFieldHeader()) > 0) switch(tag) {
		case 1:
			if(null == obj) { obj = new ClearCondition(); ProtoReader.NoteObject(obj, source); }
			obj.moveCount = source.ReadInt32();
			continue;
		case 2:
			if(null == obj) { obj = new ClearCondition(); ProtoReader.NoteObject(obj, source); }
			obj.isAllBurst = source.ReadBoolean();
			continue;
		case 3:
			if(null == obj) { obj = new ClearCondition(); ProtoReader.NoteObject(obj, source); }
			obj.isGetBaby = source.ReadBoolean();
			continue;
		case 4:
			if(null == obj) { obj = new ClearCondition(); ProtoReader.NoteObject(obj, source); }
			obj.getBabyCount = source.ReadInt32();
			continue;
		case 5:
			if(null == obj) { obj = new ClearCondition(); ProtoReader.NoteObject(obj, source); }
			obj.isKillWolf = source.ReadBoolean();
			continue;
		case 6:
			if(null == obj) { obj = new ClearCondition(); ProtoReader.NoteObject(obj, source); }
			obj.wolfTurn = source.ReadInt32();
			continue;
		case 7:
			if(null == obj) { obj = new ClearCondition(); ProtoReader.NoteObject(obj, source); }
			obj.wolfBubbleCount = source.ReadInt32();
			continue;
		case 8:
			if(null == obj) { obj = new ClearCondition(); ProtoReader.NoteObject(obj, source); }
			obj.isGetCarrot = source.ReadBoolean();
			continue;
		case 9:
			if(null == obj) { obj = new ClearCondition(); ProtoReader.NoteObject(obj, source); }
			obj.getCarrotCount = source.ReadInt32();
			continue;
		case 10:
			if(null == obj) { obj = new ClearCondition(); ProtoReader.NoteObject(obj, source); }
			obj.carrotTotalCount = source.ReadInt32();
			continue;
		default:
			if(null == obj) { obj = new ClearCondition(); ProtoReader.NoteObject(obj, source); }
			source.SkipField();
			continue;
		}
		if(null == obj) { obj = new ClearCondition(); ProtoReader.NoteObject(obj, source); }
		return obj;
	}
	/// <summary>
	/// Nested members are framed in four steps: the field header with WireType.String, then
	/// StartSubItem, then the nested Write, then EndSubItem, which completes the length-prefixed
	/// sub-message. Each token from StartSubItem must reach its matching EndSubItem.
	/// </summary>
	private static void Write(Level obj, ProtoWriter dest) {
		if(obj.GetType() != typeof(Level)) ThrowUnexpectedSubtype(typeof(Level), obj.GetType());
		SubItemToken token;
		int number; Bubble[] bubbles; ClearCondition clearCondition; BoardCondition boardCondition; string text;
		if(0 != (number = obj.num)) { // .num=1
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest); ProtoWriter.WriteInt32(number, dest);
		}
		if(null != (bubbles = obj.bubbles)) { // .bubbles=2
			// Null entries in bubbles are skipped. An array [b0, null, b2] therefore writes two
			// elements and reads back with length 2, with b2 now at index 1.
			foreach(Bubble bubble in bubbles) { if(null == bubble) continue;
				ProtoWriter.WriteFieldHeader(2, WireType.String, dest); token = ProtoWriter.StartSubItem(bubble, dest);
				 Write(bubble, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
		}
		if(null != (clearCondition = obj.clearCondition)) { // .clearCondition=3
			ProtoWriter.WriteFieldHeader(3, WireType.String, dest); token = ProtoWriter.StartSubItem(clearCondition, dest);
			 Write(clearCondition, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		if(null != (boardCondition = obj.boardCondition)) { // .boardCondition=4
			ProtoWriter.WriteFieldHeader(4, WireType.String, dest); token = ProtoWriter.StartSubItem(boardCondition, dest);
			 Write(boardCondition, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		if(null != (text = obj.key)) { // .key=100
			ProtoWriter.WriteFieldHeader(100, WireType.String, dest); ProtoWriter.WriteString(text, dest);
		}
	}
	private static Level Read(Level obj, ProtoReader source) {
		int tag;
		string text;
		while((tag = source.ReadFieldHeader()) > 0) switch(tag) {
		case 1:
			if(null == obj) { obj = new Level(); ProtoReader.NoteObject(obj, source); }
			obj.num = source.ReadInt32();
			continue;
		case 2:
			{
				// Each bubble arrives as its own field-2 sub-item. The do-while reads the first
				// one and keeps going while the next header is again field 2. Passing null to Read
				// builds a new Bubble for every element, and the batch is appended after any
				// existing bubbles.
				if(null == obj) { obj = new Level(); ProtoReader.NoteObject(obj, source); }
				Bubble[] oldArr = obj.bubbles;
				Bubble[] newArr;
				List<Bubble> list = new List<Bubble>();
				int argFieldNumber = source.FieldNumber;
				do {
				    SubItemToken token = ProtoReader.StartSubItem(source);
				    list.Add(Read((Bubble)null, source));
				    ProtoReader.EndSubItem(token, source);
				} while(source.TryReadFieldHeader(argFieldNumber));
				int oldLen = oldArr == null ? 0 : oldArr.Length;
				newArr = new Bubble[oldLen + list.Count];
				if(oldLen != 0) oldArr.CopyTo(newArr,0);
				list.CopyTo(newArr,oldLen);
				obj.bubbles = newArr;
			}
			continue;
		case 3:
			{
				if(null == obj) { obj = new Level(); ProtoReader.NoteObject(obj, source); }
				// Merges into the existing clearCondition instead of replacing it. Fields present
				// in this sub-message overwrite that object's members, and absent ones keep their
				// old values.
				ClearCondition current = obj.clearCondition;
				SubItemToken token = ProtoReader.StartSubItem(source);
				ClearCondition result = Read(current, source);
				ProtoReader.EndSubItem(token, source);
				if(null != result) { obj.clearCondition = result; }
			}
			continue;
		case 4:
			{
				if(null == obj) { obj = new Level(); ProtoReader.NoteObject(obj, source); }
				// Same merge rule as clearCondition, applied to boardCondition. BoardCondition's
				// own Read then appends to its int arrays rather than replacing them.
				BoardCondition current = obj.boardCondition;
				SubItemToken token = ProtoReader.StartSubItem(source);
				BoardCondition result = Read(current, source);
				ProtoReader.EndSubItem(token, source);
				if(null != result) { obj.boardCondition = result; }
			}
			continue;
		case 100:
			if(null == obj) { obj = new Level(); ProtoReader.NoteObject(obj, source); }
			if(null != (text = source.ReadString())) obj.key = text;
			continue;
		default:
			if(null == obj) { obj = new Level(); ProtoReader.NoteObject(obj, source); }
			source.SkipField();
			continue;
		}
		if(null == obj) { obj = new Level(); ProtoReader.NoteObject(obj, source); }
		return obj;
	}
	/// <summary>
	/// Options carries only key at tag 100, so a null key produces an empty sub-message inside
	/// Root.
	/// </summary>
	private static void Write(Options obj, ProtoWriter dest) {
		if(obj.GetType() != typeof(Options)) ThrowUnexpectedSubtype(typeof(Options), obj.GetType());
		string text;
		if((null != (text = obj.key))) { // .key=100
			ProtoWriter.WriteFieldHeader(100, WireType.String, dest); ProtoWriter.WriteString(text, dest);
		}
	}
	/// <summary>
	/// Only tag 100 is recognized and every other tag is skipped. An empty message still yields a
	/// new Options.
	/// </summary>
	private static Options Read(Options obj, ProtoReader source) {
		int tag;
		string text;
		while((tag = source.ReadFieldHeader()) > 0) switch(tag) {
		case 100:
			if(null == obj) { obj = new Options(); ProtoReader.NoteObject(obj, source); }
			if(null != (text = source.ReadString())) obj.key = text;
			continue;
		default:
			if(null == obj) { obj = new Options(); ProtoReader.NoteObject(obj, source); }
			source.SkipField();
			continue;
		}
		if(null == obj) { obj = new Options(); ProtoReader.NoteObject(obj, source); }
		return obj;
	}
	/// <summary>
	/// Writes the scalars at tags 1 to 5, then each non-null Level as a field-50 sub-item, then key
	/// at 100, which keeps the tags in ascending order.
	/// </summary>
	private static void Write(Package obj, ProtoWriter dest) {
		if(obj.GetType() != typeof(Package)) ThrowUnexpectedSubtype(typeof(Package), obj.GetType());
		SubItemToken token;
		string text;
		int number; Level[] levels;
		if((null != (text = obj.name))) { // .name=1
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest); ProtoWriter.WriteString(text, dest);
		}
		if(0 != (number = obj.unLockStarCount)) { // .unLockStarCount=2
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest); ProtoWriter.WriteInt32(number, dest);
		}
		if(0 != (number = obj.unLockCoinCount)) { // .unLockCoinCount=3
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest); ProtoWriter.WriteInt32(number, dest);
		}
		if((null != (text = obj.theme))) { // .theme=4
			ProtoWriter.WriteFieldHeader(4, WireType.String, dest); ProtoWriter.WriteString(text, dest);
		}
		if((null != (text = obj.boxState))) { // .boxState=5
			ProtoWriter.WriteFieldHeader(5, WireType.String, dest); ProtoWriter.WriteString(text, dest);
		}
		if(null != (levels = obj.levels)) { // .levels=50
			foreach(Level level in levels) { if(null == level) continue;
				ProtoWriter.WriteFieldHeader(50, WireType.String, dest); token = ProtoWriter.StartSubItem(level, dest);
				 Write(level, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
		}
		if((null != (text = obj.key))) { // .key=100
			ProtoWriter.WriteFieldHeader(100, WireType.String, dest); ProtoWriter.WriteString(text, dest);
		}
	}
	private static Package Read(Package obj, ProtoReader source) {
		int tag;
		string text;
		while((tag = source.ReadFieldHeader()) > 0) switch(tag) {
		case 1:
			if(null == obj) { obj = new Package(); ProtoReader.NoteObject(obj, source); }
			if(null != (text = source.ReadString())) obj.name = text;
			continue;
		case 2:
			if(null == obj) { obj = new Package(); ProtoReader.NoteObject(obj, source); }
			obj.unLockStarCount = source.ReadInt32();
			continue;
		case 3:
			if(null == obj) { obj = new Package(); ProtoReader.NoteObject(obj, source); }
			obj.unLockCoinCount = source.ReadInt32();
			continue;
		case 4:
			if(null == obj) { obj = new Package(); ProtoReader.NoteObject(obj, source); }
			if(null != (text = source.ReadString())) obj.theme = text;
			continue;
		case 5:
			if(null == obj) { obj = new Package(); ProtoReader.NoteObject(obj, source); }
			if(null != (text = source.ReadString())) obj.boxState = text;
			continue;
		case 50:
			{
				// Levels are gathered the same way as a Level's bubbles: consecutive field-50
				// sub-items are each read into a new Level and appended after any existing levels.
				if(null == obj) { obj = new Package(); ProtoReader.NoteObject(obj, source); }
				Level[] oldArr = obj.levels;
				Level[] newArr;
				List<Level> list = new List<Level>();
				int argFieldNumber = source.FieldNumber;
				do {
				    SubItemToken token = ProtoReader.StartSubItem(source);
				    list.Add(Read((Level)null, source));
				    ProtoReader.EndSubItem(token, source);
				} while(source.TryReadFieldHeader(argFieldNumber));
				int oldLen = oldArr == null ? 0 : oldArr.Length;
				newArr = new Level[oldLen + list.Count];
				if(oldLen != 0) oldArr.CopyTo(newArr,0);
				list.CopyTo(newArr,oldLen);
				obj.levels = newArr;
			}
			continue;
		case 100:
			if(null == obj) { obj = new Package(); ProtoReader.NoteObject(obj, source); }
			if(null != (text = source.ReadString())) obj.key = text;
			continue;
		default:
			if(null == obj) { obj = new Package(); ProtoReader.NoteObject(obj, source); }
			source.SkipField();
			continue;
		}
		if(null == obj) { obj = new Package(); ProtoReader.NoteObject(obj, source); }
		return obj;
	}
	/// <summary>
	/// Writes options, tutorialdata and userdata as single sub-messages at tags 1 to 3, then
	/// packages at tag 10 and achievements at tag 20 as repeated sub-messages, skipping null
	/// entries.
	/// </summary>
	private static void Write(Root obj, ProtoWriter dest) {
		if(obj.GetType() != typeof(Root)) ThrowUnexpectedSubtype(typeof(Root), obj.GetType());
		SubItemToken token;
		Options options; TutorialData tutorialdata; UserData userdata; Package[] packages; Achievement[] achievements;
		if(null != (options = obj.options)) { // .options=1
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest); token = ProtoWriter.StartSubItem(options, dest);
			 Write(options, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		if(null != (tutorialdata = obj.tutorialdata)) { // .tutorialdata=2
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest); token = ProtoWriter.StartSubItem(tutorialdata, dest);
			 Write(tutorialdata, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		if(null != (userdata = obj.userdata)) { // .userdata=3
			ProtoWriter.WriteFieldHeader(3, WireType.String, dest); token = ProtoWriter.StartSubItem(userdata, dest);
			 Write(userdata, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		if(null != (packages = obj.packages)) { // .packages=10
			foreach(Package package in packages) { if(null == package) continue;
				ProtoWriter.WriteFieldHeader(10, WireType.String, dest); token = ProtoWriter.StartSubItem(package, dest);
				 Write(package, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
		}
		if(null != (achievements = obj.achievements)) { // .achievements=20
			foreach(Achievement achievement in achievements) { if(null == achievement) continue;
				ProtoWriter.WriteFieldHeader(20, WireType.String, dest); token = ProtoWriter.StartSubItem(achievement, dest);
				 Write(achievement, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
		}
	}
	/// <summary>
	/// Single members are merged into their existing instances, while the package and achievement
	/// arrays are extended. Reading a stream into a Root that is already filled therefore adds its
	/// packages and achievements after the ones it holds instead of replacing them.
	/// </summary>
	private static Root Read(Root obj, ProtoReader source) {
		int tag;
		while((tag = source.ReadFieldHeader()) > 0) switch(tag) {
		case 1:
			{
				if(null == obj) { obj = new Root(); ProtoReader.NoteObject(obj, source); }
				Options current = obj.options;
				SubItemToken token = ProtoReader.StartSubItem(source);
				Options result = Read(current, source);
				ProtoReader.EndSubItem(token, source);
				if(null != result) { obj.options = result; }
			}
			continue;
		case 2:
			{
				if(null == obj) { obj = new Root(); ProtoReader.NoteObject(obj, source); }
				TutorialData current = obj.tutorialdata;
				SubItemToken token = ProtoReader.StartSubItem(source);
				TutorialData result = Read(current, source);
				ProtoReader.EndSubItem(token, source);
				if(null != result) { obj.tutorialdata = result; }
			}
			continue;
		case 3:
			{
				if(null == obj) { obj = new Root(); ProtoReader.NoteObject(obj, source); }
				UserData current = obj.userdata;
				SubItemToken token = ProtoReader.StartSubItem(source);
				UserData result = Read(current, source);
				ProtoReader.EndSubItem(token, source);
				if(null != result) { obj.userdata = result; }
			}
			continue;
		case 10:
			{
				if(null == obj) { obj = new Root(); ProtoReader.NoteObject(obj, source); }
				Package[] oldArr = obj.packages;
				Package[] newArr;
				List<Package> list = new List<Package>();
				// Captures the field number, 10 here, so that TryReadFieldHeader continues only
				// through adjacent package entries.
				int argFieldNumber = source.FieldNumber;
				do {
				    SubItemToken token = ProtoReader.StartSubItem(source);
				    list.Add(Read((Package)null, source));
				    ProtoReader.EndSubItem(token, source);
				} while(source.TryReadFieldHeader(argFieldNumber));
				int oldLen = oldArr == null ? 0 : oldArr.Length;
				newArr = new Package[oldLen + list.Count];
				if(oldLen != 0) oldArr.CopyTo(newArr,0);
				list.CopyTo(newArr,oldLen);
				obj.packages = newArr;
			}
			continue;
		case 20:
			{
				if(null == obj) { obj = new Root(); ProtoReader.NoteObject(obj, source); }
				Achievement[] oldArr = obj.achievements;
				Achievement[] newArr;
				List<Achievement> list = new List<Achievement>();
				int argFieldNumber = source.FieldNumber;
				do {
				    SubItemToken token = ProtoReader.StartSubItem(source);
				    list.Add(Read((Achievement)null, source));
				    ProtoReader.EndSubItem(token, source);
				} while(source.TryReadFieldHeader(argFieldNumber));
				int oldLen = oldArr == null ? 0 : oldArr.Length;
				newArr = new Achievement[oldLen + list.Count];
				if(oldLen != 0) oldArr.CopyTo(newArr,0);
				list.CopyTo(newArr,oldLen);
				obj.achievements = newArr;
			}
			continue;
		default:
			if(null == obj) { obj = new Root(); ProtoReader.NoteObject(obj, source); }
			source.SkipField();
			continue;
		}
		if(null == obj) { obj = new Root(); ProtoReader.NoteObject(obj, source); }
		return obj;
	}
	/// <summary>
	/// Same shape as Options: only key at tag 100 is written, and only when it is not null.
	/// </summary>
	private static void Write(TutorialData obj, ProtoWriter dest) {
		if(obj.GetType() != typeof(TutorialData)) ThrowUnexpectedSubtype(typeof(TutorialData), obj.GetType());
		string text;
		if((null != (text = obj.key))) { // .key=100
			ProtoWriter.WriteFieldHeader(100, WireType.String, dest); ProtoWriter.WriteString(text, dest);
		}
	}
	/// <summary>
	/// Keeps the existing key when the tag is absent or the string is null. Any other tag is
	/// skipped.
	/// </summary>
	private static TutorialData Read(TutorialData obj, ProtoReader source) {
		int tag;
		string text;
		while((tag = source.ReadFieldHeader()) > 0) switch(tag) {
		case 100:
			if(null == obj) { obj = new TutorialData(); ProtoReader.NoteObject(obj, source); }
			if(null != (text = source.ReadString())) obj.key = text;
			continue;
		default:
			if(null == obj) { obj = new TutorialData(); ProtoReader.NoteObject(obj, source); }
			source.SkipField();
			continue;
		}
		if(null == obj) { obj = new TutorialData(); ProtoReader.NoteObject(obj, source); }
		return obj;
	}
	/// <summary>
	/// Same shape as Options and TutorialData: a single optional key at tag 100.
	/// </summary>
	private static void Write(UserData obj, ProtoWriter dest) {
		if(obj.GetType() != typeof(UserData)) ThrowUnexpectedSubtype(typeof(UserData), obj.GetType());
		string text;
		if((null != (text = obj.key))) { // .key=100
			ProtoWriter.WriteFieldHeader(100, WireType.String, dest); ProtoWriter.WriteString(text, dest);
		}
	}
	/// <summary>
	/// Reads only tag 100, and still returns a new UserData for an empty message.
	/// </summary>
	private static UserData Read(UserData obj, ProtoReader source) {
		int tag;
		string text;
		while((tag = source.ReadFieldHeader()) > 0) switch(tag) {
		case 100:
			if(null == obj) { obj = new UserData(); ProtoReader.NoteObject(obj, source); }
			if(null != (text = source.ReadString())) obj.key = text;
			continue;
		default:
			if(null == obj) { obj = new UserData(); ProtoReader.NoteObject(obj, source); }
			source.SkipField();
			continue;
		}
		if(null == obj) { obj = new UserData(); ProtoReader.NoteObject(obj, source); }
		return obj;
	}

	/// <summary>
	/// Maps a type to its position in knownTypes. Array.IndexOf compares types for equality, so it
	/// returns -1 for any type not listed, including subclasses of listed types.
	/// </summary>
	protected override int GetKeyImpl(Type type) {
		return System.Array.IndexOf(knownTypes, type);
	}
	/// <summary>
	/// Dispatches on the key from GetKeyImpl, and each cast must match the type at that index in
	/// knownTypes. A key outside 0 to 9 falls through the switch and writes nothing.
	/// </summary>
	protected override void Serialize(int key, object value, ProtoWriter dest) {
		switch(key) {
    	case 0: Write((Achievement)value, dest); break;
    	case 1: Write((BoardCondition)value, dest); break;
    	case 2: Write((Bubble)value, dest); break;
    	case 3: Write((ClearCondition)value, dest); break;
    	case 4: Write((Level)value, dest); break;
    	case 5: Write((Options)value, dest); break;
    	case 6: Write((Package)value, dest); break;
    	case 7: Write((Root)value, dest); break;
    	case 8: Write((TutorialData)value, dest); break;
    	case 9: Write((UserData)value, dest); break;
		}
	}
	/// <summary>
	/// value is either an existing instance to merge into or null, in which case the typed Read
	/// creates a new one. The filled object is returned. Keys outside 0 to 9 return null.
	/// </summary>
	protected override object Deserialize(int key, object value, ProtoReader source) {
		switch(key) {
    	case 0: return Read((Achievement)value, source);
    	case 1: return Read((BoardCondition)value, source);
    	case 2: return Read((Bubble)value, source);
    	case 3: return Read((ClearCondition)value, source);
    	case 4: return Read((Level)value, source);
    	case 5: return Read((Options)value, source);
    	case 6: return Read((Package)value, source);
    	case 7: return Read((Root)value, source);
    	case 8: return Read((TutorialData)value, source);
    	case 9: return Read((UserData)value, source);
		default: return null;
		}
	}
}
