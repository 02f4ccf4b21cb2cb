// Namespaces opened by screen files (using directives only); nothing in them is used.
namespace IUnityEvent { }
namespace SmallObjectPool { }
namespace Horizon.GameEntity.Team { }
