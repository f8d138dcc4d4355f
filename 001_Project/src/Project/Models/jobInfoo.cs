/*
 * Backs the job posting form with the same fields as the JobInfo entity, minus its navigation
 * properties. Every field is required and labelled. Category and employer are entered as integer
 * ids, and both dates use DateTime editors.
 */
using System;
using System.Web;
using System.ComponentModel.DataAnnotations;

namespace Project.Models
{
    public class jobInfoo
    {
        public int Id { get; set; }
        [Display(Name = "Qualification")]
        [Required(ErrorMessage = "This is required.")]
        [DataType(DataType.Text)]
        public string quanlification { get; set; }
        [DataType(DataType.Text)]
        [Required(ErrorMessage = "This is required.")]
        [Display(Name="Company")]
        public string company { get; set; }
        [Required(ErrorMessage = "This is required.")]
        [Display(Name = "Job Title")]
        [DataType(DataType.Text)]
        public string jobTitle { get; set; }
        [Display(Name = "Salary Offered")]
        [Required(ErrorMessage = "This is required.")]
        public int salaryOffered { get; set; }
        /// <summary>
        /// CID is labelled Category but holds an integer, so the Text DataType only affects how the
        /// editor renders it.
        /// </summary>
        [DataType(DataType.Text)]
        [Display(Name="Category")]
        [Required(ErrorMessage = "This is required.")]
        public int CID { get; set; }
        [DataType(DataType.Text)]
        [Required(ErrorMessage = "This is required.")]
        [Display(Name="Description")]
        public string description { get; set; }
        [DataType(DataType.Text)]
        [Required(ErrorMessage = "This is required.")]
        [Display(Name="Location")]
        public string location { get; set; }
        [Required(ErrorMessage = "This is required.")]
        [Display(Name = "Employer ID")]
        [DataType(DataType.Text)]
        public int Eid { get; set; }
        /// <summary>
        /// This is the advertised date. The matching JobInfo.date sets the newest-first order in
        /// HomeRepository.topFiveJobs.
        /// </summary>
        [Required(ErrorMessage = "This is required.")]
        [DataType(DataType.DateTime)]
        [Display(Name="Advertised Date")]
        public System.DateTime date { get; set; }
        /// <summary>
        /// IsAdmin is a string rather than a bool, so Required accepts any text that is not empty
        /// or whitespace.
        /// </summary>
        [Display(Name = "Admin")]
        [Required(ErrorMessage = "This is required.")]
        [DataType(DataType.Text)]
        public string IsAdmin { get; set; }
        [Display(Name="Dead Line")]
        [Required(ErrorMessage = "This is required.")]
        [DataType(DataType.DateTime)]
        public DateTime deadLine { get; set; }
    }
}
