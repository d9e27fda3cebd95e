/*
 * Holds five service dependencies passed to its constructor and keeps no other state. The question
 * and mode services are exposed as public readonly fields, while the time-config, static-data and
 * child-lookup services stay private.
 */
using DalroTia.Interfaces;

namespace DalroTia.Utils
{
    /// <summary>
    /// Service of watch dog to run flow
    /// </summary>
    public class WatchDogServices : IWatchDogServices
    {
        /// <summary>
        /// Readonly, so they can be set only in the constructor; outside code may read them but not
        /// replace them.
        /// </summary>
        public readonly ICQuestionServices _ICQuestionServices;
        public readonly IModeServices _IModeServices;
        private readonly ITimeConfigServices _ITimeConfigServices;
        private readonly ICGetChild _GetChildServices;
        private readonly IStaticDataServices _StaticDataServices;

        /// <summary>
        /// Constructor with params
        /// </summary>
        /// <param name="cQuestionServices"></param>
        /// <param name="modeServices"></param>
        /// <param name="timeConfigServices"></param>
        /// <param name="staticDataServices"></param>
        /// <param name="cGetChildServices"></param>
        public WatchDogServices(ICQuestionServices cQuestionServices, IModeServices modeServices, ITimeConfigServices timeConfigServices, IStaticDataServices staticDataServices, ICGetChild cGetChildServices)
        {
            // The parameter list puts staticDataServices before cGetChildServices, the reverse of
            // the field order, so positional callers must follow the parameter list.
            _ICQuestionServices = cQuestionServices;
            _IModeServices = modeServices;
            _ITimeConfigServices = timeConfigServices;
            _GetChildServices = cGetChildServices;
            _StaticDataServices = staticDataServices;
        }
    }
}
