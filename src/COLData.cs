/*
 * Plain data classes that Newtonsoft.Json fills from, and writes to, the service's JSON by
 * matching property names; they hold no logic. pTask is also the base of COL4's sync task, and
 * COL4 both builds and parses its PeopleResponsible text. Nullable dates stand for dates that are
 * not set.
 */
namespace CalreNex
{
    using System;

    // The Connections Online service's data classes, client side.

    public class pIndividual
    {
        public Guid Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string FullName { get; set; }
        public string FullOrderedName { get; set; }
        public string Email { get; set; }
    }

    public class pProject
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public int Status { get; set; }
        public Guid OrganizationId { get; set; }
        public string OrganizationName { get; set; }
        public DateTime? StartDateProjected { get; set; }
        public DateTime? EndDateProjected { get; set; }
        public DateTime? StartDateActual { get; set; }
        public DateTime? EndDateActual { get; set; }
    }

    public class pTask
    {
        /// <summary>
        /// SendSync sends Guid.Empty here for a task that has no COL id yet.
        /// </summary>
        public Guid Id { get; set; }
        public string Name { get; set; }
        public int Level { get; set; }
        /// <summary>
        /// The task's position among its siblings; SendSync takes it from the last WBS segment.
        /// </summary>
        public int RankOrder { get; set; }
        public DateTime? StartDateProjected { get; set; }
        public DateTime? EndDateProjected { get; set; }
        public DateTime? StartDateActual { get; set; }
        public DateTime? EndDateActual { get; set; }
        public bool Milestone { get; set; }
        /// <summary>"resource id|name|planned hours|manual hours" entries separated by ';'.</summary>
        public string PeopleResponsible { get; set; }
    }

    public class pTaskIndividual
    {
        public Guid IndividualId { get; set; }
        public string IndividualFullName { get; set; }
    }

    public class pProjectSync
    {
        /// <summary>
        /// The service's time of the synchronization, which Boomerang returns.
        /// </summary>
        public DateTime LastSync { get; set; }
    }
}
