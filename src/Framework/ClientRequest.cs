/*
 * Runs a batch of stored procedure calls on one MySQL connection and returns one ClientResponse
 * per petition, in petition order. Each petition's item named "script" gives the procedure name,
 * and every other item becomes a named parameter. The call's result set is loaded into that
 * response's DataTable.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using MySqlConnector;

namespace domain.client
{
    public class ClientRequest
    {
        public List<Petition> petitions { get; set; }

        public class Petition
        {
            public List<ItemPetition> items { get; set; }

            public class ItemPetition
            {
                public string name { get; set; }
                public object value { get; set; }
            }
        }

        // Each petition calls the stored procedure named by its item "script".
        public List<ClientResponse> Execute()
        {
            List<ClientResponse> responses = new List<ClientResponse>();
            // The connection comes from the "cuenta" connection string and is opened once for the
            // whole batch. The using block closes it after the last petition.
            using (MySqlConnection connection = new MySqlConnection(ConfigurationManager.ConnectionStrings["cuenta"].ConnectionString))
            {
                connection.Open();
                foreach (Petition petition in petitions)
                {
                    MySqlCommand command = new MySqlCommand { Connection = connection, CommandType = CommandType.StoredProcedure };
                    foreach (Petition.ItemPetition item in petition.items)
                    {
                        // If several items are named "script", the last one wins, because each
                        // match overwrites CommandText.
                        if (item.name == "script")
                            command.CommandText = item.value.ToString();
                        else
                            command.Parameters.AddWithValue(item.name, item.value ?? DBNull.Value);
                    }
                    ClientResponse response = new ClientResponse { table = new DataTable() };
                    // The reader is disposed before the next petition runs, because a MySQL
                    // connection allows only one open reader at a time.
                    using (MySqlDataReader reader = command.ExecuteReader())
                        response.table.Load(reader);
                    responses.Add(response);
                }
            }
            return responses;
        }
    }

    public class ClientResponse
    {
        public DataTable table { get; set; }
    }
}
