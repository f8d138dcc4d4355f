/*
 * Form model for a job application. It holds two required integer ids, labelled Applicant ID and
 * Job ID, that mirror the scalar fields of JobApplicant.
 */
using System.Web;
using System.ComponentModel.DataAnnotations;

namespace Project.Models
{
    public class jobApplicantt
    {

        public int Id { get; set; }
        [Required(ErrorMessage="This is required.")]
        [Display(Name="Applicant ID")]
        public int Aid { get; set; }
        [Required(ErrorMessage="This is required.")]
        [Display(Name="Job ID")]
        public int Jid { get; set; }
    }
}
