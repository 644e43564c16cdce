// Namespaces that `using` lines name (GameInfo, GlobalInit, GuardFightMng, HarmHint, ShopProxy); nothing is used from them.
namespace GalaxyHero.Tasks { }
namespace JSONStruct { }
namespace PoolsManageSpace { }
namespace NetWork.GameNetWorkRequest { }
