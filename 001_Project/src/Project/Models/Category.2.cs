/*
 * Category is a stored entity linked to applicantInfo and JobInfo. Its validation and display
 * rules come from the categoryy class.
 */
namespace Project.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    /// <summary>
    /// MetadataType applies the attributes on categoryy's properties to the same-named properties
    /// here, so category1 is required and labelled "Category".
    /// </summary>
    [MetadataType(typeof(categoryy))]
    public class Category
    {
        public Category()
        {
            this.applicantInfoes = new HashSet<applicantInfo>();
            this.JobInfoes = new HashSet<JobInfo>();
        }
    
        public int Id { get; set; }
        public string category1 { get; set; }
    
        public virtual ICollection<applicantInfo> applicantInfoes { get; set; }
        public virtual ICollection<JobInfo> JobInfoes { get; set; }
    }
}
