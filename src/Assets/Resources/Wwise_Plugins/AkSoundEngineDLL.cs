/*
 * Maps names to the fixed 32-bit unsigned IDs that the Wwise sound engine uses for states,
 * switches and game parameters, so code can refer to them by name instead of by number. STATES and
 * SWITCHES hold one nested class per group. Each of those classes has a GROUP ID and an inner
 * class whose fields are the values that group accepts. GAME_PARAMETERS is a flat list with no
 * group level. There is no logic here. Names that repeat across groups, such as INDOOR, OUTSIDE or
 * UNDERGROUND, carry the same value in each, so a value alone does not say which group it belongs
 * to.
 */
namespace AK
{
	/// <summary>
	/// Wwise keeps one active state per state group, set globally rather than per game object. Each
	/// nested class here pairs that group's ID with the state IDs listed for it, and a caller sends
	/// both together.
	/// </summary>
	public class STATES
	{
		/// <summary>
		/// ROOM_TONE below has the same value here as in AMB_BOSS_04. The GROUP value sent with it
		/// decides which of the two groups changes.
		/// </summary>
		public class AMB_BOSS_03
		{
			/// <summary>
			/// This is the first half of every state change for this group. Any of the STATE fields
			/// below is only meaningful when paired with this ID and not with another group's.
			/// </summary>
			public static uint GROUP = 369380355U;

			public class STATE
			{
				public static uint ROOM_TONE = 1272037051U;
				public static uint WIND_INSIDE = 1055987090U;
				public static uint WIND_OUTSIDE = 260505815U;
			}
		}

		public class AMB_BOSS_04
		{
			/// <summary>
			/// This value differs from AMB_BOSS_03's GROUP, even though both groups list a
			/// ROOM_TONE with one shared value.
			/// </summary>
			public static uint GROUP = 369380356U;

			public class STATE
			{
				public static uint CHASE = 417490929U;
				public static uint ROOM_TONE = 1272037051U;
			}
		}

		public class AMB_CLOUD_AUTOSCROLL
		{
			/// <summary>
			/// Only INSIDE and OUTSIDE are listed for this group. Their values also appear under
			/// AMB_COUNTRYSIDE_MIRRORED, AMB_FACTORY_POWERED and MUS_FACTORY_UPSIDEDOWN.
			/// </summary>
			public static uint GROUP = 2799058422U;

			public class STATE
			{
				public static uint INSIDE = 3553349781U;
				public static uint OUTSIDE = 438105790U;
			}
		}

		public class AMB_CLOUD_DROPIN
		{
			public static uint GROUP = 305647886U;

			public class STATE
			{
				/// <summary>
				/// NORAIN is the only state listed for this group.
				/// </summary>
				public static uint NORAIN = 889820894U;
			}
		}

		public class AMB_CLOUD_LOWVIS
		{
			public static uint GROUP = 3508848752U;

			public class STATE
			{
				public static uint EXTERIOR = 2213992659U;
				public static uint INTERIOR = 1132214669U;
			}
		}

		public class AMB_COUNTRYSIDE_CREATURES
		{
			public static uint GROUP = 1307668942U;

			public class STATE
			{
				public static uint MINES = 3600472775U;
				public static uint OUTDOOR = 144697359U;
			}
		}

		public class AMB_COUNTRYSIDE_FROZENSOLID
		{
			public static uint GROUP = 3970325703U;

			public class STATE
			{
				public static uint INDOOR = 340398852U;
				public static uint MINE = 2609527548U;
				/// <summary>
				/// OUTDOOR has the value 144697359 in every group that lists it, here and in the
				/// other AMB_ and town groups.
				/// </summary>
				public static uint OUTDOOR = 144697359U;
			}
		}

		public class AMB_COUNTRYSIDE_FROZENSURFACE
		{
			public static uint GROUP = 54795595U;

			public class STATE
			{
				public static uint INDOOR = 340398852U;
				public static uint OUTDOOR = 144697359U;
				public static uint UNDERGROUND = 1543687740U;
			}
		}

		public class AMB_COUNTRYSIDE_GROWPLANTS
		{
			public static uint GROUP = 2106705947U;

			public class STATE
			{
				public static uint IN_TREE = 233184067U;
				public static uint OUTDOORHIGHALT = 2865598228U;
				public static uint OUTDOORLOWALT = 2069217640U;
				/// <summary>
				/// UNDERGROUND repeats the value 1543687740 seen in AMB_COUNTRYSIDE_FROZENSURFACE,
				/// AMB_TOWN_FROZEN and the MUS_ underground states.
				/// </summary>
				public static uint UNDERGROUND = 1543687740U;
			}
		}

		public class AMB_COUNTRYSIDE_MIRRORED
		{
			public static uint GROUP = 1402522654U;

			public class STATE
			{
				public static uint CAVE = 4122393694U;
				public static uint INSIDE = 3553349781U;
				public static uint OUTSIDE = 438105790U;
			}
		}

		public class AMB_FACTORY_ALTSTART
		{
			public static uint GROUP = 557418584U;

			public class STATE
			{
				public static uint QUIETPISTONS = 2347790683U;
			}
		}

		public class AMB_FACTORY_FLOODED
		{
			public static uint GROUP = 4053610550U;

			public class STATE
			{
				public static uint QUIETSPIKEYWHEELS = 1386452224U;
			}
		}

		public class AMB_FACTORY_POWERED
		{
			public static uint GROUP = 1750146901U;

			public class STATE
			{
				public static uint INSIDE = 3553349781U;
				public static uint OUTSIDE = 438105790U;
			}
		}

		public class AMB_FACTORY_REVERSEDIRECTION
		{
			public static uint GROUP = 2803118726U;

			public class STATE
			{
				/// <summary>
				/// Because a group holds one active state at a time, the INDOOR and OUTDOOR values
				/// share this group with the three RAIN_ values. Setting a RAIN_ state replaces
				/// whichever INDOOR or OUTDOOR state was active, and the reverse is also true.
				/// </summary>
				public static uint INDOOR = 340398852U;
				public static uint OUTDOOR = 144697359U;
				public static uint RAIN_FULL = 422655173U;
				public static uint RAIN_MED = 1457488872U;
				public static uint RAIN_OFF = 2312750017U;
			}
		}

		public class AMB_FACTORY_RISINGWATER
		{
			public static uint GROUP = 3700115302U;

			public class STATE
			{
				public static uint ENCLOSED = 4258688576U;
				public static uint SPACIOUS = 2396025164U;
			}
		}

		public class AMB_FACTORY_UPSIDEDOWN
		{
			public static uint GROUP = 485927141U;

			public class STATE
			{
				public static uint AIRSHIP = 599645817U;
				public static uint FACTORY = 1375449673U;
				public static uint OUTSIDE = 438105790U;
			}
		}

		public class AMB_TOWN_FROZEN
		{
			public static uint GROUP = 2619473455U;

			public class STATE
			{
				public static uint INDOOR = 340398852U;
				public static uint OUTDOOR = 144697359U;
				public static uint UNDERGROUND = 1543687740U;
			}
		}

		public class AMB_TOWN_HORIZONTALVERTICAL
		{
			public static uint GROUP = 2814871207U;

			public class STATE
			{
				public static uint INDOOR = 340398852U;
				public static uint OUTDOOR = 144697359U;
			}
		}

		public class AMB_TOWN_LARGEOBJECT
		{
			public static uint GROUP = 670964711U;

			public class STATE
			{
				/// <summary>
				/// The five states of this group are mutually exclusive, even though their names
				/// mix two areas with inside and outside. MINE here has the same value as in
				/// AMB_COUNTRYSIDE_FROZENSOLID and MUS_COUNTRYSIDE_GROWPLANTS.
				/// </summary>
				public static uint COUNTRYSIDE_INSIDE = 3195742059U;
				public static uint COUNTRYSIDE_OUTSIDE = 1920025824U;
				public static uint MINE = 2609527548U;
				public static uint TOWN_INSIDE = 438839336U;
				public static uint TOWN_OUTSIDE = 2961445625U;
			}
		}

		public class AMB_TOWN_STICKY
		{
			public static uint GROUP = 885629564U;

			public class STATE
			{
				public static uint INDOOR = 340398852U;
				public static uint OUTDOOR = 144697359U;
			}
		}

		public class AMB_TOWN_VERTICALWIND
		{
			public static uint GROUP = 3286410133U;

			public class STATE
			{
				public static uint INSIDE = 3553349781U;
				public static uint OUTDOOR = 144697359U;
			}
		}

		public class AMB_TOWN_WINDY
		{
			public static uint GROUP = 539242084U;

			public class STATE
			{
				public static uint CALM_INSIDE = 3325267267U;
				public static uint CALM_OUTSIDE = 3913279736U;
				public static uint WINDY_INSIDE = 521265399U;
				public static uint WINDY_OUTSIDE = 4004246500U;
			}
		}

		public class AMB_TUTORIAL
		{
			public static uint GROUP = 4219482264U;

			public class STATE
			{
				public static uint OCCLUSION = 183903552U;
				public static uint OPEN = 3072142513U;
			}
		}

		public class BEECOUNT
		{
			/// <summary>
			/// The inner field names start with an underscore because a C# identifier cannot begin
			/// with a digit.
			/// </summary>
			public static uint GROUP = 3164210016U;

			public class STATE
			{
				/// <summary>
				/// Only the counts 0, 1, 6, 12, 18, 24, 30, 36 and 48 have entries. A caller
				/// holding a count in between, such as 10, has to choose one of these listed states
				/// itself, because this group has no field for 10.
				/// </summary>
				public static uint _0 = 846646256U;
				public static uint _1 = 846646257U;
				public static uint _6 = 846646262U;
				public static uint _12 = 1644366929U;
				public static uint _18 = 1644366939U;
				public static uint _24 = 1661144514U;
				public static uint _30 = 1677922233U;
				public static uint _36 = 1677922239U;
				public static uint _48 = 1694699812U;
			}
		}

		public class DUCK_SPIKEYWHEEL
		{
			public static uint GROUP = 314106287U;

			public class STATE
			{
				/// <summary>
				/// OFF and ON have the same values here as in DX_TEXT_SCROLL. Only the GROUP sent
				/// with them tells the two groups apart.
				/// </summary>
				public static uint OFF = 930712164U;
				public static uint ON = 1651971902U;
			}
		}

		public class DX_EMOTION
		{
			public static uint GROUP = 2315370547U;

			public class STATE
			{
				public static uint ANGRY = 1206605712U;
				public static uint CONFUSED = 381301996U;
				public static uint HAPPY = 1427264549U;
				public static uint SAD = 443572635U;
				public static uint STACK = 996591275U;
				public static uint SURPRISE = 3512088084U;
			}
		}

		public class DX_TEXT_SCROLL
		{
			public static uint GROUP = 3774093815U;

			public class STATE
			{
				public static uint OFF = 930712164U;
				public static uint ON = 1651971902U;
			}
		}

		public class DX_TYPE
		{
			public static uint GROUP = 3476641452U;

			public class STATE
			{
				public static uint CLASSIC = 269384475U;
				public static uint NEW = 444308101U;
			}
		}

		public class DX_YOOKA_THROWABLE
		{
			public static uint GROUP = 4088204498U;

			public class STATE
			{
				/// <summary>
				/// MOUTHCLEAR and MOUTHFULL reuse the values of the same-named switch values in
				/// SWITCHES.PLYR_ITEM_CARRY. Sending them here changes a global state, while the
				/// switch changes a per-object setting.
				/// </summary>
				public static uint MOUTHCLEAR = 3728077405U;
				public static uint MOUTHFULL = 176500677U;
			}
		}

		public class ENDSEQ_2D_GAMEPLAY
		{
			public static uint GROUP = 607974257U;

			public class STATE
			{
				public static uint ENDSEQ_MUTE = 950101799U;
			}
		}

		public class EXPLORATION_GEMS
		{
			public static uint GROUP = 3495525055U;

			public class STATE
			{
				/// <summary>
				/// There are six states, GEM_0 through GEM_5. No field covers a gem count above
				/// five.
				/// </summary>
				public static uint GEM_0 = 2307533075U;
				public static uint GEM_1 = 2307533074U;
				public static uint GEM_2 = 2307533073U;
				public static uint GEM_3 = 2307533072U;
				public static uint GEM_4 = 2307533079U;
				public static uint GEM_5 = 2307533078U;
			}
		}

		public class FREEZE_TIME
		{
			public static uint GROUP = 702513700U;

			public class STATE
			{
				public static uint ACTIVE = 58138747U;
			}
		}

		public class GAME_TYPE
		{
			public static uint GROUP = 1548652522U;

			public class STATE
			{
				/// <summary>
				/// LEVEL_2D also appears, with the same value, as a switch value under
				/// SWITCHES.GLOBAL_OWX2D. Setting this state does not change that switch.
				/// </summary>
				public static uint LEVEL_2D = 1021191122U;
				public static uint OW_3D = 699647907U;
			}
		}

		public class GEMS_FROZENSURFACE
		{
			public static uint GROUP = 989085259U;

			public class STATE
			{
				public static uint STATE1 = 1208172673U;
				public static uint STATE2 = 1208172674U;
			}
		}

		public class LAYLEE_REMOVABLE
		{
			public static uint GROUP = 2399825671U;

			public class STATE
			{
				public static uint LAYLEE_ONBOARD = 3079491909U;
				public static uint LAYLEE_SEPERATED = 451281133U;
			}
		}

		public class LEVEL_SELECT
		{
			/// <summary>
			/// The 27 states here are separate values from every GROUP ID in this class. For
			/// example, TOWN_STICKY as a state is 941186133, while AMB_TOWN_STICKY.GROUP is
			/// 885629564. Passing an ambience group ID where a LEVEL_SELECT state is expected
			/// therefore names a different object. Some names here, such as CLOUD_LOWVIZ and
			/// FACTORY_ALTERNATESTART, are spelled differently from the matching AMB_ group names.
			/// </summary>
			public static uint GROUP = 1474356152U;

			public class STATE
			{
				public static uint BOSS_01 = 320199936U;
				public static uint BOSS_02 = 320199939U;
				public static uint BOSS_03 = 320199938U;
				public static uint BOSS_04 = 320199941U;
				public static uint CHALLENGE_ENEMY = 3415961073U;
				public static uint CLOUD_AUTOSCROLL = 258803657U;
				public static uint CLOUD_DROPIN = 3735958357U;
				public static uint CLOUD_LOWVIZ = 2434246250U;
				public static uint COUNTRYSIDE_CREATURES = 97952823U;
				public static uint COUNTRYSIDE_FROZENSOLID = 509669662U;
				public static uint COUNTRYSIDE_FROZENSURFACE = 427844014U;
				public static uint COUNTRYSIDE_GROWPLANTS = 3319565008U;
				public static uint COUNTRYSIDE_MIRRORED = 3399257941U;
				public static uint FACTORY_ALTERNATESTART = 1518154470U;
				public static uint FACTORY_FLOODED = 2650677347U;
				public static uint FACTORY_POWERED = 1197581380U;
				public static uint FACTORY_REVERSEDIRECTION = 731059493U;
				public static uint FACTORY_RISINGWATER = 2781218383U;
				public static uint FACTORY_UPSIDEDOWN = 3677349910U;
				/// <summary>
				/// OVERWORLD has the same value as SWITCHES.GLOBAL_OWX2D.SWITCH.OVERWORLD.
				/// </summary>
				public static uint OVERWORLD = 1562068129U;
				public static uint TOWN_FROZEN = 3500182002U;
				public static uint TOWN_HORIZONTALVERTICAL = 3036081194U;
				public static uint TOWN_LARGEOBJECT = 3233320720U;
				public static uint TOWN_STICKY = 941186133U;
				public static uint TOWN_VERTICALWIND = 351944980U;
				public static uint TOWN_WINDY = 1105161579U;
				public static uint TUTORIAL = 3762955427U;
			}
		}

		public class LOADINGSCREEN
		{
			public static uint GROUP = 985442775U;

			public class STATE
			{
				/// <summary>
				/// The two states are exclusive within this group. Entering LOADINGSCREENACTIVE is
				/// undone by setting LOADINGSCREENINACTIVE, not by clearing anything.
				/// </summary>
				public static uint LOADINGSCREENACTIVE = 377551685U;
				public static uint LOADINGSCREENINACTIVE = 33694232U;
			}
		}

		public class MUS_8BIT
		{
			public static uint GROUP = 3655364180U;

			public class STATE
			{
				public static uint DISABLED = 3248502869U;
				public static uint ENABLED = 4174102348U;
			}
		}

		public class MUS_CHALLENGEROOMS
		{
			public static uint GROUP = 1557795060U;

			public class STATE
			{
				public static uint ACCEPT = 3505660113U;
				public static uint START = 1281810935U;
				public static uint WIN = 979765101U;
			}
		}

		public class MUS_CLOUD_AUTOSCROLL
		{
			public static uint GROUP = 1970942061U;

			public class STATE
			{
				public static uint IRISH_COUNTRY = 4258703955U;
				public static uint IRISH_SKY = 1300548650U;
			}
		}

		public class MUS_COUNTRYSIDE_CREATURES
		{
			public static uint GROUP = 4103527699U;

			public class STATE
			{
				public static uint UNDERGROUND = 1543687740U;
			}
		}

		public class MUS_COUNTRYSIDE_GROWPLANTS
		{
			public static uint GROUP = 2302751556U;

			public class STATE
			{
				public static uint MINE = 2609527548U;
				public static uint S2_FINALDOOR = 1463959147U;
				public static uint S2_FINISH_ENDSECTION = 2780075519U;
				public static uint S2_START_ENDSECTION = 2882887490U;
			}
		}

		public class MUS_COUNTRYSIDE_MIRRORED
		{
			public static uint GROUP = 1528334729U;

			public class STATE
			{
				public static uint CAVE = 4122393694U;
				public static uint MOUNTAIN = 513139656U;
			}
		}

		public class MUS_COUNTRYSIDE_MIRRORED_COGS
		{
			public static uint GROUP = 3355514016U;

			public class STATE
			{
				public static uint COGOFF = 4201762645U;
				public static uint COGON = 2953183209U;
			}
		}

		public class MUS_END_OF_LEVEL_SEQ
		{
			public static uint GROUP = 1214582791U;

			public class STATE
			{
				public static uint COINS = 2936699729U;
				public static uint DRUMS = 2726606664U;
			}
		}

		public class MUS_FACTORY_ALTSTART
		{
			public static uint GROUP = 13361571U;

			public class STATE
			{
				public static uint BRIDGE = 2068062714U;
				public static uint END = 529726532U;
				public static uint MAIN = 3161908922U;
			}
		}

		public class MUS_FACTORY_POWERED
		{
			public static uint GROUP = 3250357552U;

			/// <summary>
			/// No states are listed here, so code can reach only this group's GROUP ID.
			/// </summary>
			public class STATE
			{
			}
		}

		public class MUS_FACTORY_RISINGWATER
		{
			public static uint GROUP = 1412288315U;

			/// <summary>
			/// Like MUS_FACTORY_POWERED, this inner class is empty and only GROUP is available.
			/// </summary>
			public class STATE
			{
			}
		}

		public class MUS_FACTORY_UPSIDEDOWN
		{
			public static uint GROUP = 43135658U;

			public class STATE
			{
				public static uint INSIDE = 3553349781U;
				public static uint OUTSIDE = 438105790U;
			}
		}

		public class MUS_OVERWORLD
		{
			public static uint GROUP = 868855165U;

			public class STATE
			{
				/// <summary>
				/// BEACH and DEEPFOREST have the same values as in OW_AMBIENCE. The music and
				/// ambience groups are still set separately, each with its own GROUP ID.
				/// </summary>
				public static uint BEACH = 4075332698U;
				public static uint CANYON = 2927127661U;
				public static uint DEEPFOREST = 346257012U;
				public static uint FINAL = 565529991U;
				public static uint FINAL_INTRO = 2241428344U;
				public static uint HIVORY_TOWERS = 2074908227U;
				public static uint INT_CASTLE = 2508881531U;
				public static uint INT_CAVE = 3931350416U;
				public static uint INT_LIGHTHOUSE = 2613241979U;
				public static uint ONEBOOKROOM = 3337730945U;
			}
		}

		public class MUS_TOWN_HORIZONTALVERTICAL
		{
			public static uint GROUP = 3675053294U;

			public class STATE
			{
			}
		}

		public class MUS_TOWN_LARGEOBJECT
		{
			public static uint GROUP = 3804861060U;

			public class STATE
			{
				public static uint UNDERGROUND = 1543687740U;
			}
		}

		public class MUS_TOWN_STICKY
		{
			public static uint GROUP = 3729229017U;

			public class STATE
			{
				public static uint INTRO = 1125500713U;
				public static uint LOOP = 691006007U;
			}
		}

		public class MUS_TOWN_VERTICALWIND
		{
			public static uint GROUP = 4030538920U;

			public class STATE
			{
				public static uint NORMAL = 1160234136U;
				public static uint SCAFFOLDING = 288134513U;
			}
		}

		public class MUS_TOWN_WINDY
		{
			public static uint GROUP = 1589262951U;

			public class STATE
			{
			}
		}

		public class MUS_TUTORIAL
		{
			public static uint GROUP = 148593671U;

			public class STATE
			{
				/// <summary>
				/// A to D are four states of this single group, so only one of them is active at a
				/// time.
				/// </summary>
				public static uint A = 84696446U;
				public static uint B = 84696445U;
				public static uint C = 84696444U;
				public static uint D = 84696443U;
			}
		}

		public class MUTES
		{
			public static uint GROUP = 3791155941U;

			public class STATE
			{
				public static uint MUTE_BUZZSAW = 1643014309U;
			}
		}

		public class NONE
		{
			public static uint GROUP = 748895195U;

			/// <summary>
			/// NONE here is an ordinary group with its own ID and an empty list of states.
			/// </summary>
			public class STATE
			{
			}
		}

		public class OW_AMBIENCE
		{
			public static uint GROUP = 592826262U;

			public class STATE
			{
				public static uint BEACH = 4075332698U;
				public static uint BEACHCAVE = 2878938521U;
				public static uint BEACHJETTY = 2164210914U;
				public static uint DEEPFOREST = 346257012U;
				public static uint LAKECAVE = 3065327179U;
				public static uint SHIPWRECK_CREEK = 402484142U;
			}
		}

		public class PLATFORM_CRUMBLE_TYPE
		{
			public static uint GROUP = 4037637488U;

			public class STATE
			{
				/// <summary>
				/// ICE has the same value as the ICE footstep surface in SWITCHES.PLYR_FS_2D_TYPE.
				/// </summary>
				public static uint ICE = 344481046U;
				public static uint REGULAR = 2628937827U;
			}
		}

		public class PLAYER_POSITION
		{
			public static uint GROUP = 2221031936U;

			public class STATE
			{
				/// <summary>
				/// IN_AIR, ON_GROUND and UNDERWATER exclude one another. UNDERWATER's value
				/// 2213237662 is also the GROUP ID of SWITCHES.UNDERWATER, so the same number
				/// serves as a state in one place and as a group in another.
				/// </summary>
				public static uint IN_AIR = 3481040281U;
				public static uint ON_GROUND = 543519824U;
				public static uint UNDERWATER = 2213237662U;
			}
		}

		public class QUILL_COLLECT_CHORD
		{
			public static uint GROUP = 613556416U;

			public class STATE
			{
				/// <summary>
				/// The 24 entries pair each of twelve roots with a _MAJ and a _MIN variant. Because
				/// this is one group, setting any chord replaces the previous one.
				/// </summary>
				public static uint A_MAJ = 1651728031U;
				public static uint A_MIN = 1785949155U;
				public static uint B_FL_MAJ = 2679422999U;
				public static uint B_FL_MIN = 2545202059U;
				public static uint B_MAJ = 3802038672U;
				public static uint B_MIN = 3667817740U;
				public static uint C_MAJ = 2011312709U;
				public static uint C_MIN = 2145533609U;
				public static uint C_SH_MAJ = 3888684175U;
				public static uint C_SH_MIN = 4022905107U;
				public static uint D_MAJ = 3899684342U;
				public static uint D_MIN = 4033905242U;
				public static uint E_FL_MAJ = 1076943294U;
				public static uint E_FL_MIN = 942722386U;
				public static uint E_MAJ = 204834299U;
				public static uint E_MIN = 70613143U;
				public static uint F_MAJ = 3731612764U;
				public static uint F_MIN = 3865833632U;
				public static uint F_SH_MAJ = 3620406344U;
				public static uint F_SH_MIN = 3754627284U;
				public static uint G_MAJ = 993995969U;
				public static uint G_MIN = 859775101U;
				public static uint G_SH_MAJ = 3899387003U;
				public static uint G_SH_MIN = 3765165847U;
			}
		}
	}

	/// <summary>
	/// Wwise switches are set per game object, unlike states, so a call with these IDs also names
	/// the object whose switch changes. Each nested class again pairs a GROUP ID with the values
	/// listed in its SWITCH class.
	/// </summary>
	public class SWITCHES
	{
		public class GLOBAL_OWX2D
		{
			public static uint GROUP = 1716016393U;

			public class SWITCH
			{
				/// <summary>
				/// These two values match GAME_TYPE.STATE.LEVEL_2D and
				/// LEVEL_SELECT.STATE.OVERWORLD. Here they act as switch values and are sent with
				/// this group's ID and a game object.
				/// </summary>
				public static uint LEVEL_2D = 1021191122U;
				public static uint OVERWORLD = 1562068129U;
			}
		}

		public class MINION_TYPE
		{
			public static uint GROUP = 1202777142U;

			public class SWITCH
			{
				public static uint BLUE = 1325827433U;
				public static uint RED = 980603538U;
			}
		}

		public class OBJECTS_IN_CRATE
		{
			public static uint GROUP = 3656456387U;

			public class SWITCH
			{
				public static uint INSIDE_CRATE = 2315129177U;
				public static uint OUSTSIDE_CRATE = 3829376421U;
			}
		}

		public class PLYR_FS_2D_TYPE
		{
			public static uint GROUP = 46576350U;

			public class SWITCH
			{
				/// <summary>
				/// The 14 surface values, SILENT among them, are exclusive per game object. One
				/// object's footstep surface is set independently of another's.
				/// </summary>
				public static uint CLOUD = 1350606868U;
				public static uint DIRT = 2195636714U;
				public static uint FOLIAGE = 1162469934U;
				public static uint GRASS = 4248645337U;
				public static uint GRAVEL = 2185786256U;
				public static uint ICE = 344481046U;
				public static uint METAL = 2473969246U;
				public static uint SAND = 803837735U;
				public static uint SHALLOW_WATER = 2789056291U;
				public static uint SILENT = 3160623154U;
				public static uint SNOW = 787898836U;
				public static uint STICKY = 2499873184U;
				public static uint STONE = 1216965916U;
				public static uint WOOD = 2058049674U;
			}
		}

		public class PLYR_ITEM_CARRY
		{
			public static uint GROUP = 4155785414U;

			public class SWITCH
			{
				/// <summary>
				/// These values equal STATES.DX_YOOKA_THROWABLE's MOUTHCLEAR and MOUTHFULL. Here
				/// they apply to one game object rather than globally.
				/// </summary>
				public static uint MOUTHCLEAR = 3728077405U;
				public static uint MOUTHFULL = 176500677U;
			}
		}

		public class PLYR_LAYLEE_ALMOSTGONE
		{
			public static uint GROUP = 3462950337U;

			public class SWITCH
			{
				/// <summary>
				/// FALSE and TRUE are uint IDs like any other value here, not C# booleans. A bool
				/// does not convert to uint, so code must name one of these fields explicitly.
				/// </summary>
				public static uint FALSE = 2452206122U;
				public static uint TRUE = 3053630529U;
			}
		}

		public class PROPELLER_MINION_DIRECTION
		{
			public static uint GROUP = 3819602577U;

			public class SWITCH
			{
				/// <summary>
				/// DOWN, HORIZONTAL and UP are the only directions listed, so each switch setting
				/// picks exactly one of them.
				/// </summary>
				public static uint DOWN = 2280510569U;
				public static uint HORIZONTAL = 1095208245U;
				public static uint UP = 1551306158U;
			}
		}

		public class UNDERWATER
		{
			/// <summary>
			/// This GROUP value is the same number as STATES.PLAYER_POSITION.STATE.UNDERWATER. Its
			/// SWITCH class lists no values.
			/// </summary>
			public static uint GROUP = 2213237662U;

			public class SWITCH
			{
			}
		}
	}

	/// <summary>
	/// Game parameter IDs are sent to the engine with a numeric value and, optionally, a game
	/// object. They have no GROUP level and no list of allowed values. The range of each parameter
	/// belongs to the engine's parameter definition, because these fields carry only the ID.
	/// </summary>
	public class GAME_PARAMETERS
	{
		/// <summary>
		/// Each ID below stands alone. None of these values appears under STATES or SWITCHES.
		/// </summary>
		public static uint CRAB_SPEED = 2890620703U;
		public static uint DEPTHCHARGEBEEP = 3332673424U;
		public static uint EXPANDER_SPIKES = 773281698U;
		public static uint GAME_SPEED = 3269609307U;
		public static uint LEVEL_HEIGHT = 1933708953U;
		/// <summary>
		/// MUSIC_VOLUME, SFX_VOLUME and SPEECH_VOLUME are three separate parameters, so changing
		/// one leaves the other two at their current values.
		/// </summary>
		public static uint MUSIC_VOLUME = 1006694123U;
		public static uint OFF_SCREEN_FAUX_ATTENUTION = 2344773038U;
		public static uint PHYS_ANGULAR_VELOCITY = 1569440584U;
		/// <summary>
		/// PHYS_VELOCITY and PHYS_VELOCITY_IMPACT are distinct IDs, so a value sent to one does not
		/// update the other.
		/// </summary>
		public static uint PHYS_VELOCITY = 1223013365U;
		public static uint PHYS_VELOCITY_IMPACT = 3595527734U;
		public static uint PLATFORM_HOVER_HEIGHT = 1342697991U;
		public static uint PLATFORM_INOUT_SPEED = 2370991694U;
		public static uint PLUNGER_SPEED_RELEASE = 2522438900U;
		public static uint PLUNGER_SPEED_RETRACT = 3432332032U;
		/// <summary>
		/// The name is used as it stands. The ID takes a numeric value like every other field in
		/// this class.
		/// </summary>
		public static uint POS_2D0_3D1 = 2269130089U;
		public static uint PUCK_HEIGHT = 3352933108U;
		public static uint RED_SNAIL_SPEED = 3059656436U;
		public static uint SFX_VOLUME = 1564184899U;
		public static uint SPEECH_VOLUME = 668497644U;
		public static uint SPEED_PATHFOLLOWER = 1232500066U;
		public static uint SPEED_TWEENER = 1236424543U;
		/// <summary>
		/// SPEED_TWEENER and SPEED_TWEENER_0_TO_1 are separate parameters with different IDs, so
		/// each has to be set on its own.
		/// </summary>
		public static uint SPEED_TWEENER_0_TO_1 = 574523062U;
		public static uint TONIC_SONARSECRET = 1363499772U;
	}
}
