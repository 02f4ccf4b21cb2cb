// Namespace opened by the battle logic (GameBuff.cs); nothing in it is used yet.
namespace Common
{
}
