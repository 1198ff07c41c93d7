/*
 * Declares the value sets for user profile request parameters: gender, marital status, ethnicity,
 * sexual orientation, education and connection type.
 */
namespace FyberPlugin
{
    /// <summary>
    /// This enum is separate from Analytics.UserGender, so code using both namespaces must qualify
    /// the name.
    /// </summary>
    public enum UserGender
    {
        male,
        female,
        other
    }
    
    public enum UserMaritalStatus
    {
        single,
        relationship,
        married,
        divorced,
        engaged,
    }
    
    public enum UserEthnicity
    {
        asian,
        black,
        hispanic,
        indian,
        middle_eastern,
        native_american,
        pacific_islander,
        white,
        other,
    }
    
    public enum UserSexualOrientation
    {
        straight,
        bisexual,
        gay,
        unknown
    }
    
    public enum UserEducation
    {
        /// <summary>
        /// other comes first, so it, not none, is the zero default.
        /// </summary>
        other,
        none,
        high_school,
        in_college,
        some_college,
        associates,
        bachelors,
        masters,
        doctorate,
    }
    
    public enum UserConnection
    {
        wifi,
        three_g,
    }
}
