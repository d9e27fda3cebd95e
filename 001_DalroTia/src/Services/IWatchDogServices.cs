/*
 * Declares sync operations for a child: UpdateLocal methods take a child id and return refreshed
 * data, PushServer methods send stored records, and DropDatabase clears local data.
 */
using DalroTia.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DalroTia.Services
{
    public interface IWatchDogServices
    {
        Task<ChildHome> UpdateLocalChildData(int idChild);
        Task<List<AveragePrograms>> UpdateLocalChildAverages(int idChild);
        Task<List<DayConfig>> UpdateLocalChildDayConfig(int idChild);
        Task PushServerChildTimeWon();
        Task PushServerChildScreenLock();
        Task UpdateLocalChildQuestion(int idChild);
        /// <summary>
        /// The only push that returns a value.
        /// </summary>
        Task<SubjectPlanetInfo> PushServerChildSessionResponses();
        Task DropDatabase();
    }
}
