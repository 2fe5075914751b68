namespace IxriNor.Models
{
    /// <summary>
    /// Reply of the student-information check.
    /// </summary>
    public class ValidateStudentInfo
    {
    }
}
