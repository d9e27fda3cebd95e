/*
 * Declares an empty ILoginParent service class with no members of its own.
 */
using DalroTia.Interfaces;

namespace DalroTia.Services
{
    public class LoginParentServices: ILoginParent
    {
       
    }
}
