/*
 * Declares delegate types, each marked with XLua's HotfixDelegate attribute and told apart only by
 * return type and parameter list. None has a body; each fixes a call shape that a method must
 * match to bind and that an invoker must supply arguments for. Most begin with an object parameter
 * p0 followed by typed values, a few begin with StructTest or LuaTable instead, and a few take no
 * object at all. Parameters declared object accept any reference-type argument without a cast,
 * while an int passed through one would be boxed, which the int, bool, float and other typed
 * parameters avoid.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using IxdeZo.Data;

namespace XLua
{
    /// <summary>
    /// Two object arguments and no result; later types mostly keep p0 as object and vary what
    /// follows it. Changing any parameter's type, order or out/ref modifier makes a new signature,
    /// so methods bound to the old shape no longer compile.
    /// </summary>
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate0(object p0, object p1);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate1(object p0, object p1, object p2);
    /// <summary>
    /// No parameters at all, so the target gets no object to act on; the returned Transform may be
    /// any instance or null.
    /// </summary>
    [HotfixDelegate]
    public delegate UnityEngine.Transform __Gen_Hotfix_Delegate2();
    /// <summary>
    /// A target must return this exact dictionary type or a subclass of it; a dictionary with other
    /// type arguments doesn't convert, since generic class types aren't variant.
    /// </summary>
    [HotfixDelegate]
    public delegate Dictionary<string, FensaVel.UI.MMUIWindowInfo> __Gen_Hotfix_Delegate3(object p0);
    [HotfixDelegate]
    public delegate bool __Gen_Hotfix_Delegate4(object p0);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate5(object p0);
    [HotfixDelegate]
    public delegate string __Gen_Hotfix_Delegate10(object p0);
    [HotfixDelegate]
    public delegate ArtifactInfo __Gen_Hotfix_Delegate11(object p0, int p1);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate12(object p0, int p1);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate13(object p0, object p1, object p2, object p3);
    /// <summary>
    /// No arguments and no result, so any parameterless void method fits this shape.
    /// </summary>
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate14();
    /// <summary>
    /// Returns the type that the next delegate takes as its second argument; later pairs repeat
    /// this return-then-accept shape, for example SLAttribute, EquipPos, MatchedHeroType,
    /// FLAttribute and EquipColor.
    /// </summary>
    [HotfixDelegate]
    public delegate ObscuredInt __Gen_Hotfix_Delegate15(object p0);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate16(object p0, ObscuredInt p1);
    [HotfixDelegate]
    public delegate float __Gen_Hotfix_Delegate17(object p0);
    /// <summary>
    /// DateTime is a value type, so the result comes back as a copy; the next shape accepts one the
    /// same way.
    /// </summary>
    [HotfixDelegate]
    public delegate DateTime __Gen_Hotfix_Delegate18(object p0);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate19(object p0, DateTime p1);
    [HotfixDelegate]
    public delegate PlateRewardInfo __Gen_Hotfix_Delegate20(object p0);
    [HotfixDelegate]
    public delegate PlateRewardInfo __Gen_Hotfix_Delegate21(object p0, object p1);
    [HotfixDelegate]
    public delegate EquipSaveData __Gen_Hotfix_Delegate22(object p0);
    [HotfixDelegate]
    public delegate int __Gen_Hotfix_Delegate23(object p0, object p1);
    [HotfixDelegate]
    public delegate EquipInfo __Gen_Hotfix_Delegate24(object p0);
    [HotfixDelegate]
    public delegate SLAttribute __Gen_Hotfix_Delegate25(object p0);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate26(object p0, SLAttribute p1);
    [HotfixDelegate]
    public delegate EquipPos __Gen_Hotfix_Delegate27(object p0);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate28(object p0, EquipPos p1);
    [HotfixDelegate]
    public delegate MatchedHeroType __Gen_Hotfix_Delegate29(object p0);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate30(object p0, MatchedHeroType p1);
    [HotfixDelegate]
    public delegate FLAttribute __Gen_Hotfix_Delegate31(object p0);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate32(object p0, FLAttribute p1);
    [HotfixDelegate]
    public delegate EquipColor __Gen_Hotfix_Delegate33(object p0);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate34(object p0, EquipColor p1);
    [HotfixDelegate]
    public delegate HeroInfo __Gen_Hotfix_Delegate35(object p0);
    [HotfixDelegate]
    public delegate MakeEquipInfo __Gen_Hotfix_Delegate36(object p0, int p1);
    [HotfixDelegate]
    public delegate MakeEquipInfo __Gen_Hotfix_Delegate37(object p0);
    /// <summary>
    /// This and the next two share their leading parameters but differ in count, so each needs its
    /// own type; none declares defaults, so every call passes all arguments.
    /// </summary>
    [HotfixDelegate]
    public delegate EquipInfo __Gen_Hotfix_Delegate38(object p0, int p1, EquipColor p2, bool p3);
    [HotfixDelegate]
    public delegate EquipInfo __Gen_Hotfix_Delegate39(object p0, int p1, EquipColor p2, bool p3, EquipPos p4);
    [HotfixDelegate]
    public delegate EquipInfo __Gen_Hotfix_Delegate40(object p0, int p1, EquipColor p2);
    [HotfixDelegate]
    public delegate int __Gen_Hotfix_Delegate41(object p0, int p1);
    [HotfixDelegate]
    public delegate MakeEquipInfo __Gen_Hotfix_Delegate42(object p0, object p1);
    [HotfixDelegate]
    public delegate float __Gen_Hotfix_Delegate43(object p0, EquipColor p1);
    [HotfixDelegate]
    public delegate EquipInfo __Gen_Hotfix_Delegate44(object p0, object p1);
    /// <summary>
    /// The returned list is whatever instance the target hands back, so an invoker that changes it
    /// also changes the target's list unless the target built a new one.
    /// </summary>
    [HotfixDelegate]
    public delegate List<EquipInfo> __Gen_Hotfix_Delegate45(object p0, object p1);
    [HotfixDelegate]
    public delegate int __Gen_Hotfix_Delegate46(object p0, SLAttribute p1);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate47(object p0, HeroType p1);
    [HotfixDelegate]
    public delegate List<EquipInfo> __Gen_Hotfix_Delegate48(object p0, HeroType p1);
    /// <summary>
    /// Returns a map from RefineKey to SLAttribute, given an object and a HeroType argument.
    /// </summary>
    [HotfixDelegate]
    public delegate Dictionary<RefineKey, SLAttribute> __Gen_Hotfix_Delegate49(object p0, HeroType p1);
    [HotfixDelegate]
    public delegate FashionPos __Gen_Hotfix_Delegate50(object p0);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate51(object p0, FashionPos p1);
    [HotfixDelegate]
    public delegate DamageType __Gen_Hotfix_Delegate52(object p0);
    [HotfixDelegate]
    public delegate FashionInfo __Gen_Hotfix_Delegate53(object p0);
    /// <summary>
    /// Takes ObscuredFloat where other shapes take ObscuredInt; the two types are distinct, so a
    /// method using one can't bind to a delegate declaring the other.
    /// </summary>
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate100(object p0, ObscuredFloat p1);
    [HotfixDelegate]
    public delegate SimpleGuildData __Gen_Hotfix_Delegate101(object p0);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate102(object p0, object p1, bool p2);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate103(object p0, object p1, int p2);
    /// <summary>
    /// FLAttri here and FLAttribute above are separate types, as are SLAttri and SLAttribute; a
    /// method declared with one won't bind to a delegate declaring the other.
    /// </summary>
    [HotfixDelegate]
    public delegate FLAttri __Gen_Hotfix_Delegate104(object p0);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate105(object p0, FLAttri p1, int p2);
    [HotfixDelegate]
    public delegate float __Gen_Hotfix_Delegate106(object p0, SLAttri p1);
    [HotfixDelegate]
    public delegate HeroCommonSaveData __Gen_Hotfix_Delegate107(object p0);
    /// <summary>
    /// Five object arguments; position is all that tells them apart, so swapping two at a call site
    /// still compiles but passes them to the wrong parameters.
    /// </summary>
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate108(object p0, object p1, object p2, object p3, object p4);
    /// <summary>
    /// The target must assign all four out parameters before it returns, on every return path; the
    /// invoker gets three lists and a string back, and whatever its variables held before the call
    /// is never read.
    /// </summary>
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate109(object p0, out List<EquipSaveData> p1, out List<EquipSaveData> p2, out List<EquipSaveData> p3, out string p4);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate110(object p0, out List<SkillSaveData> p1, out List<SkillSlotSaveData> p2);
    /// <summary>
    /// Single out string; the target must assign p1 even when it has nothing to report, for example
    /// to null.
    /// </summary>
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate111(object p0, out string p1);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate112(object p0, out UserAttriSaveData p1);
    /// <summary>
    /// Two dictionary results from one object argument: keyed by HeroType here and by int in the
    /// next shape; they are unrelated types and can't stand in for each other.
    /// </summary>
    [HotfixDelegate]
    public delegate Dictionary<HeroType, HeroInfo> __Gen_Hotfix_Delegate113(object p0);
    [HotfixDelegate]
    public delegate Dictionary<int, HeroInfo> __Gen_Hotfix_Delegate114(object p0);
    [HotfixDelegate]
    public delegate List<SkillInfo> __Gen_Hotfix_Delegate115(object p0, HeroType p1);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate116(object p0, int p1, bool p2);
    [HotfixDelegate]
    public delegate ItemColor __Gen_Hotfix_Delegate117(object p0);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate118(object p0, ItemColor p1);
    [HotfixDelegate]
    public delegate ItemFromType __Gen_Hotfix_Delegate119(object p0);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate120(object p0, ItemFromType p1);
    [HotfixDelegate]
    public delegate ItemInfo __Gen_Hotfix_Delegate121(object p0, int p1);
    [HotfixDelegate]
    public delegate JewelType __Gen_Hotfix_Delegate122(object p0);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate123(object p0, FLAttri p1);
    [HotfixDelegate]
    public delegate CommonJewelInfo __Gen_Hotfix_Delegate124(object p0);
    [HotfixDelegate]
    public delegate JewelEffectType __Gen_Hotfix_Delegate125(object p0);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate126(object p0, JewelEffectType p1);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate127(object p0, JewelType p1);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate128(object p0, EquipPos p1, int p2);
    [HotfixDelegate]
    public delegate CommonRewardData __Gen_Hotfix_Delegate129(object p0, int p1);
    [HotfixDelegate]
    public delegate List<CommonRewardData> __Gen_Hotfix_Delegate130(object p0, int p1);
    [HotfixDelegate]
    public delegate JewelBoxData __Gen_Hotfix_Delegate131(object p0, JewelType p1);
    [HotfixDelegate]
    public delegate bool __Gen_Hotfix_Delegate132(object p0, EquipPos p1, object p2, int p3);
    [HotfixDelegate]
    public delegate FLAttribute __Gen_Hotfix_Delegate133(object p0, object p1);
    [HotfixDelegate]
    public delegate FLAttribute __Gen_Hotfix_Delegate134(object p0, EquipPos p1);
    [HotfixDelegate]
    public delegate SuperJewelInfo __Gen_Hotfix_Delegate135(object p0, EquipPos p1);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate136(object p0, out List<EquipJewelSaveData> p1);
    [HotfixDelegate]
    public delegate SkillType __Gen_Hotfix_Delegate137(object p0);
    [HotfixDelegate]
    public delegate RoleSkillEffect __Gen_Hotfix_Delegate138(object p0);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate139(object p0, RoleSkillEffect p1);
    [HotfixDelegate]
    public delegate JewelSkillInfo __Gen_Hotfix_Delegate140(object p0);
    [HotfixDelegate]
    public delegate SuperJewelInfo __Gen_Hotfix_Delegate141(object p0);
    [HotfixDelegate]
    public delegate PetDrawingItemInfo __Gen_Hotfix_Delegate142(object p0);
    [HotfixDelegate]
    public delegate List<PetDrawingItemInfo> __Gen_Hotfix_Delegate143(object p0);
    [HotfixDelegate]
    public delegate List<CommonRewardData> __Gen_Hotfix_Delegate144(object p0);
    [HotfixDelegate]
    public delegate PetDropInfo __Gen_Hotfix_Delegate145(object p0, int p1);
    [HotfixDelegate]
    public delegate List<PetAssistAttriInfo> __Gen_Hotfix_Delegate146(object p0);
    /// <summary>
    /// Same parameters as the next shape but returning int instead of ObscuredInt; return variance
    /// covers only reference conversions, so a method returning int binds only to this one of the
    /// two.
    /// </summary>
    [HotfixDelegate]
    public delegate int __Gen_Hotfix_Delegate147(object p0, int p1, PetQualityType p2);
    [HotfixDelegate]
    public delegate ObscuredInt __Gen_Hotfix_Delegate148(object p0, int p1, PetQualityType p2);
    [HotfixDelegate]
    public delegate ObscuredInt __Gen_Hotfix_Delegate149(object p0, object p1, int p2);
    [HotfixDelegate]
    public delegate ObscuredInt __Gen_Hotfix_Delegate150(object p0, int p1);
    [HotfixDelegate]
    public delegate PetAssistAttriInfo __Gen_Hotfix_Delegate151(object p0, object p1);
    [HotfixDelegate]
    public delegate int __Gen_Hotfix_Delegate152(object p0, int p1, object p2, object p3);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate153(object p0, out List<PetSaveData> p1);
    [HotfixDelegate]
    public delegate MailData __Gen_Hotfix_Delegate154(object p0, int p1);
    [HotfixDelegate]
    public delegate MonsterInfo __Gen_Hotfix_Delegate155(object p0, int p1);
    [HotfixDelegate]
    public delegate string __Gen_Hotfix_Delegate156(object p0, object p1);
    [HotfixDelegate]
    public delegate PrivilegeType __Gen_Hotfix_Delegate157(object p0);
    [HotfixDelegate]
    public delegate PrivilegeDataInfo __Gen_Hotfix_Delegate158(object p0);
    [HotfixDelegate]
    public delegate List<PlateRewardInfo> __Gen_Hotfix_Delegate159(object p0);
    /// <summary>
    /// double result; a method returning float doesn't bind here, since return variance covers only
    /// reference conversions.
    /// </summary>
    [HotfixDelegate]
    public delegate double __Gen_Hotfix_Delegate160(object p0);
    [HotfixDelegate]
    public delegate PvpHeroInfo __Gen_Hotfix_Delegate161(object p0);
    [HotfixDelegate]
    public delegate PvpSimpleInfo __Gen_Hotfix_Delegate162(object p0, object p1);
    [HotfixDelegate]
    public delegate PvpRecordInfo __Gen_Hotfix_Delegate163(object p0, object p1);
    [HotfixDelegate]
    public delegate PvpSimpleInfo __Gen_Hotfix_Delegate164(object p0, object p1, object p2);
    [HotfixDelegate]
    public delegate PvpDamageAccountInfo __Gen_Hotfix_Delegate165(object p0, object p1);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate166(object p0, PurchaseTimesType p1);
    [HotfixDelegate]
    public delegate bool __Gen_Hotfix_Delegate167(object p0, PurchaseTimesType p1);
    /// <summary>
    /// Six object arguments, the widest all-object shape; an invoker passing value types here would
    /// box each one.
    /// </summary>
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate168(object p0, object p1, object p2, object p3, object p4, object p5);
    [HotfixDelegate]
    public delegate CommonRewardData __Gen_Hotfix_Delegate169(object p0, object p1);
    [HotfixDelegate]
    public delegate DungeonInfo __Gen_Hotfix_Delegate170(object p0);
    [HotfixDelegate]
    public delegate bool __Gen_Hotfix_Delegate171(object p0, int p1);
    [HotfixDelegate]
    public delegate StageInfo __Gen_Hotfix_Delegate172(object p0);
    [HotfixDelegate]
    public delegate StageState __Gen_Hotfix_Delegate173(object p0);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate174(object p0, StageState p1);
    [HotfixDelegate]
    public delegate TimeSpan __Gen_Hotfix_Delegate175(object p0);
    [HotfixDelegate]
    public delegate StoreItemInfo __Gen_Hotfix_Delegate176(object p0);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate177(object p0, out List<NormalStoreItemSaveData> p1);
    [HotfixDelegate]
    public delegate List<int> __Gen_Hotfix_Delegate178(object p0);
    /// <summary>
    /// Takes a DateTime and returns one; the target gets a copy, so changing p1 inside it doesn't
    /// change the caller's value.
    /// </summary>
    [HotfixDelegate]
    public delegate DateTime __Gen_Hotfix_Delegate179(object p0, DateTime p1);
    [HotfixDelegate]
    public delegate EquipInfo __Gen_Hotfix_Delegate180(object p0, int p1);
    [HotfixDelegate]
    public delegate List<CommonRewardData> __Gen_Hotfix_Delegate181(object p0, object p1);
    [HotfixDelegate]
    public delegate ItemInfo __Gen_Hotfix_Delegate182(object p0, object p1);
    [HotfixDelegate]
    public delegate List<MonsterInfo> __Gen_Hotfix_Delegate183(object p0);
    [HotfixDelegate]
    public delegate UpgradeType __Gen_Hotfix_Delegate184(object p0);
    [HotfixDelegate]
    public delegate SkillInfo __Gen_Hotfix_Delegate185(object p0);
    [HotfixDelegate]
    public delegate string __Gen_Hotfix_Delegate186(object p0, HeroType p1, int p2);
    [HotfixDelegate]
    public delegate List<string> __Gen_Hotfix_Delegate187(object p0);
    [HotfixDelegate]
    public delegate List<UpgradeTaskInfo> __Gen_Hotfix_Delegate188(object p0);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate189(object p0, HeroType p1, object p2, object p3);
    /// <summary>
    /// Returns an interface type, so a method whose return type is any class implementing it can
    /// bind through return covariance; the invoker sees only the interface members.
    /// </summary>
    [HotfixDelegate]
    public delegate IxdeZo.DataInterface.IRoleManagerLogic __Gen_Hotfix_Delegate190(object p0);
    [HotfixDelegate]
    public delegate List<IxdeZo.Role.RoleCpt> __Gen_Hotfix_Delegate191(object p0, object p1, object p2, bool p3);
    /// <summary>
    /// Vector3 is a Unity struct held by value in the list, so changing an element read from the
    /// list requires writing it back by index.
    /// </summary>
    [HotfixDelegate]
    public delegate List<UnityEngine.Vector3> __Gen_Hotfix_Delegate192(object p0, object p1, object p2);
    [HotfixDelegate]
    public delegate IxdeZo.DataInterface.IRoleBehaviorData __Gen_Hotfix_Delegate193(object p0, object p1);
    [HotfixDelegate]
    public delegate float __Gen_Hotfix_Delegate194(object p0, object p1, object p2);
    /// <summary>
    /// Second argument typed RoleHealData here and RoleDamageData in the next shape, with a
    /// trailing object third argument in both.
    /// </summary>
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate195(object p0, RoleHealData p1, object p2);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate196(object p0, RoleDamageData p1, object p2);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate197(object p0, object p1, float p2);
    [HotfixDelegate]
    public delegate float __Gen_Hotfix_Delegate198(object p0, int p1);
    [HotfixDelegate]
    public delegate List<IxdeZo.DataInterface.IRoleBehaviorData> __Gen_Hotfix_Delegate199(object p0, object p1);
    [HotfixDelegate]
    public delegate IxdeZo.DataInterface.IRoleBehaviorData __Gen_Hotfix_Delegate200(object p0);
    [HotfixDelegate]
    public delegate List<IxdeZo.DataInterface.IRoleBehaviorData> __Gen_Hotfix_Delegate201(object p0);
    /// <summary>
    /// Returns an IEnumerator; if the target is an iterator method, none of its body runs until the
    /// invoker calls MoveNext on the result.
    /// </summary>
    [HotfixDelegate]
    public delegate System.Collections.IEnumerator __Gen_Hotfix_Delegate202(object p0, object p1);
    /// <summary>
    /// The third argument's type is LoginType nested inside AccountManager, so it is written with
    /// its containing class.
    /// </summary>
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate203(object p0, object p1, AccountManager.LoginType p2);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate204(object p0, HeroType p1, object p2);
    [HotfixDelegate]
    public delegate UnityEngine.GameObject __Gen_Hotfix_Delegate205(object p0);
    [HotfixDelegate]
    public delegate BestHTTP.WebSocket.WebSocket __Gen_Hotfix_Delegate206(object p0);
    /// <summary>
    /// The ushort third argument sits between two objects; an int needs an explicit cast to pass
    /// here unless it is a constant in ushort range.
    /// </summary>
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate207(object p0, object p1, ushort p2, object p3);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate208(object p0, bool p1, object p2);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate209(object p0, bool p1, bool p2);
    /// <summary>
    /// Vector3 is a Unity struct, so both arguments arrive as copies and the result is a new value;
    /// changes to p1 or p2 inside the target don't reach the caller.
    /// </summary>
    [HotfixDelegate]
    public delegate UnityEngine.Vector3 __Gen_Hotfix_Delegate210(object p0, UnityEngine.Vector3 p1, UnityEngine.Vector3 p2);
    /// <summary>
    /// The target must assign p2 before returning; the invoker must initialize p3 before the call,
    /// and the target may read and replace it; the int result comes back separately.
    /// </summary>
    [HotfixDelegate]
    public delegate int __Gen_Hotfix_Delegate211(object p0, int p1, out double p2, ref string p3);
    /// <summary>
    /// Same as the previous shape with an object appended after the by-ref parameters; p4 is passed
    /// by value as usual.
    /// </summary>
    [HotfixDelegate]
    public delegate int __Gen_Hotfix_Delegate212(object p0, int p1, out double p2, ref string p3, object p4);
    /// <summary>
    /// First parameter is StructTest rather than object, so only that type or one convertible to it
    /// fits; the next shape keeps the same first parameter.
    /// </summary>
    [HotfixDelegate]
    public delegate UnityEngine.GameObject __Gen_Hotfix_Delegate213(StructTest p0, int p1, object p2);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate214(StructTest p0, object p1);
    /// <summary>
    /// First parameter is an XLua LuaTable instead of object; this and the next five shapes all
    /// start with one and vary only what follows.
    /// </summary>
    [HotfixDelegate]
    public delegate int __Gen_Hotfix_Delegate215(LuaTable p0);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate216(LuaTable p0, int p1);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate217(LuaTable p0, object p1);
    [HotfixDelegate]
    public delegate int __Gen_Hotfix_Delegate218(LuaTable p0, object p1);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate219(LuaTable p0, object p1, int p2);
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate220(LuaTable p0);
    /// <summary>
    /// Two ints and nothing else, with no leading object; like the parameterless shapes, its target
    /// receives no object reference.
    /// </summary>
    [HotfixDelegate]
    public delegate void __Gen_Hotfix_Delegate221(int p0, int p1);
    /// <summary>
    /// Returns a LuaTable; this and the next shape take an object first, the next adding two ints.
    /// </summary>
    [HotfixDelegate]
    public delegate LuaTable __Gen_Hotfix_Delegate222(object p0);
    [HotfixDelegate]
    public delegate LuaTable __Gen_Hotfix_Delegate223(object p0, int p1, int p2);
}
