// Stand-in for namespaces of outside libraries that src/ imports with a using directive but takes nothing from:
// the social-network SDK (Facebook.Unity), the store and state libraries (Stores, Types, StateControllers), the
// ads library's namespace (magic.ads; BxAds itself is global) and the quests and saved-game parts of the
// game-services SDK. Each holds one internal marker type only so that the directive compiles.
namespace Facebook.Unity { internal static class Imported { } }
namespace Stores { internal static class Imported { } }
namespace Types { internal static class Imported { } }
namespace StateControllers { internal static class Imported { } }
namespace magic.ads { internal static class Imported { } }
namespace GooglePlayGames.BasicApi.Quests { internal static class Imported { } }
namespace GooglePlayGames.BasicApi.SavedGame { internal static class Imported { } }
