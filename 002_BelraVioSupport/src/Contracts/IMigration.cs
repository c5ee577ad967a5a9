namespace BelraVio.Support.Contracts
{
    /// <summary>
    /// Id is meant to rise in sequence across migrations.
    /// </summary>
    public interface IMigration
    {
        /// <summary>
        /// Unique Migration ID / Must be incremented in sequence
        /// </summary>
        int Id { get; }

        /// <summary>
        /// Executes the migration and runs SQL scripts
        /// </summary>
        /// <returns></returns>
        bool Migrate();
    }
}
