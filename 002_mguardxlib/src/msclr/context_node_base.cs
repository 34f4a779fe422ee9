namespace msclr
{
namespace interop
{
/// <summary>
/// The common base of the marshal contexts, such as context_node. It holds nothing of its own.
/// </summary>
internal class context_node_base {
}
}

}
