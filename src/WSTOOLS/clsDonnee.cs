/*
 * Runs parameterised SQL against PostgreSQL through Npgsql. Every public query method goes through
 * pvpExecuter, which binds the values as @p0, @p1 and so on. When no transaction is open, it opens
 * a connection for that one command and closes it afterwards. pvgDemarrerTransaction stores a
 * connection and a transaction in fields that later calls reuse until pvgTerminerTransaction
 * commits or rolls back and clears them, so this state is shared by every call made on the
 * instance.
 */
using System;
using System.Configuration;
using System.Data;
using Npgsql;

namespace Minicompte.WSTOOLS
{
    /// <summary>
    /// Accès à la base (chaîne de connexion "Minicompte" du Web.config). Entre
    /// pvgDemarrerTransaction et pvgTerminerTransaction les requêtes passent par la
    /// transaction ouverte ; hors transaction chacune ouvre sa propre connexion.
    /// </summary>
    public class clsDonnee
    {
        /// <summary>
        /// Both fields are set only between pvgDemarrerTransaction and pvgTerminerTransaction and
        /// are null otherwise.
        /// </summary>
        private NpgsqlConnection vapConnexion;
        private NpgsqlTransaction vapTransaction;

        public string vogCleCryptage { get; set; }
        public string vogUtilisateur { get; set; }

        private static NpgsqlConnection pvpNouvelleConnexion()
        {
            // Reads the "Minicompte" connection string on each call; Open throws if the server
            // cannot be reached.
            NpgsqlConnection vlpConnexion = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["Minicompte"].ConnectionString);
            vlpConnexion.Open();
            return vlpConnexion;
        }

        public void pvgDemarrerTransaction()
        {
            vapConnexion = pvpNouvelleConnexion();
            // The connection stays open until pvgTerminerTransaction closes it.
            vapTransaction = vapConnexion.BeginTransaction();
        }

        /// <summary>
        /// Termine la transaction ouverte : true l'annule, false la valide.
        /// </summary>
        public void pvgTerminerTransaction(bool vppAnnuler)
        {
            // With no open transaction this does nothing, so it can be called on any path.
            if (vapTransaction == null)
                return;
            try
            {
                if (vppAnnuler)
                    vapTransaction.Rollback();
                else
                    vapTransaction.Commit();
            }
            finally
            {
                // Runs even when Commit or Rollback throws, so the connection is closed and later
                // queries go back to opening their own.
                vapConnexion.Close();
                vapTransaction = null;
                vapConnexion = null;
            }
        }

        /// <summary>
        /// Exécute la requête ; ses valeurs y sont nommées @p0, @p1, ...
        /// </summary>
        private T pvpExecuter<T>(string vppRequete, object[] vppValeurs, Func<NpgsqlCommand, T> vppAction)
        {
            // The transaction field, not the connection field, decides which connection is used.
            NpgsqlConnection vlpConnexion = vapTransaction == null ? pvpNouvelleConnexion() : vapConnexion;
            try
            {
                using (NpgsqlCommand vlpCommande = new NpgsqlCommand(vppRequete, vlpConnexion, vapTransaction))
                {
                    // Values map by position, so vppValeurs[0] becomes @p0; null is replaced by
                    // DBNull.Value so it is sent as SQL NULL.
                    for (int i = 0; i < vppValeurs.Length; i++)
                        vlpCommande.Parameters.AddWithValue("p" + i, vppValeurs[i] ?? DBNull.Value);
                    return vppAction(vlpCommande);
                }
            }
            finally
            {
                // Closes only a connection opened for this command and leaves the transaction's
                // connection for pvgTerminerTransaction.
                if (vapTransaction == null)
                    vlpConnexion.Close();
            }
        }

        public DataSet pvgChargerDansDataSet(string vppRequete, params object[] vppValeurs)
        {
            DataSet vlpDataSet = new DataSet();
            // Fill adds the result table to the DataSet and its row count is discarded; the
            // DataSet is returned even when no row matches.
            pvpExecuter(vppRequete, vppValeurs, vlpCommande => new NpgsqlDataAdapter(vlpCommande).Fill(vlpDataSet));
            return vlpDataSet;
        }

        public int pvgExecuterRequete(string vppRequete, params object[] vppValeurs)
        {
            return pvpExecuter(vppRequete, vppValeurs, vlpCommande => vlpCommande.ExecuteNonQuery());
        }

        public object pvgValeurScalaire(string vppRequete, params object[] vppValeurs)
        {
            // Gives the first column of the first row, or null when there is no row; COUNT(*)
            // results arrive as a long.
            return pvpExecuter(vppRequete, vppValeurs, vlpCommande => vlpCommande.ExecuteScalar());
        }
    }
}
