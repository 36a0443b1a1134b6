// Stand-in for Daldevel.Cloud's API model of a service the user can reach (a hub and its host).
namespace Daldevel.Cloud.ApiWrapper.Models;

public class UserService
{
    public string Name { get; set; }

    public string Host { get; set; }
}
