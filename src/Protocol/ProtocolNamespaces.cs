// The protocol namespaces the files' using directives name; the protocol types themselves are in
// the global namespace, as the generated files declare them.
namespace com.nucleus.GameProtocol { }
namespace com.nucleus.p1.client { }
namespace gd.cg.info { }
namespace gd.cg.protocol.limit { }
namespace CSProtocol { }
namespace CS.Protocal { }
namespace ClientCSharpType.Protocol { }
namespace Protocol_GS_Data.Player { }
