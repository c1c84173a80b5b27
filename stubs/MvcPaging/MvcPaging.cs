// Stand-in for MvcPaging, which no package registry serves: this project only has "using MvcPaging;"
// (KnowledgeBaseService, TicketController) and calls nothing of it. A namespace exists for the compiler only
// when it holds a type, so this empty internal class is all there is.
namespace MvcPaging
{
    internal static class NamespaceMarker
    {
    }
}
