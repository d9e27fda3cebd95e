using DalroTia.Models;
using DalroTia.RestClients;
using System.Threading.Tasks;

namespace DalroTia.Interfaces
{
    /// <summary>
    /// Programs, subjects, app limits and phone permissions.
    /// </summary>
    public interface IStaticDataServices
    {
        Task<ResponseMessageObject> GetProgramsList(int childId);
        Task<ResponseMessageObject> GetListSubjectBySelectedPrograms(SelectedPrograms selectedPrograms);
        Task<ResponseMessageObject> PostListSubjects(ConfigSubjects configSubjects);
        Task<ResponseMessageObject> GetMaxValueAppConfig();
        Task<ResponseMessageObject> GetAndroidPermissionConfig(int idPhone);
    }
}
