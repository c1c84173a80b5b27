namespace Norvovex.Cms.Controllers
{
    // every MVC route names controller Home; its views live in ~/Views/Home
    public class HomeController : MainController
    {
    }
}
