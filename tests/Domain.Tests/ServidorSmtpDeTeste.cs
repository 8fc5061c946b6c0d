/*
 * Runs a fake SMTP server in a background task so tests can send mail and then inspect what
 * arrived. The constructor binds a free loopback port, publishes it in Porta and starts Atende.
 * Atende serves one connection at a time and answers each command with a fixed reply. It appends
 * every raw line to Comandos and every message body to Mensagens. Both lists are written from the
 * background task with no lock. Dispose cancels the shared token, stops the listener and waits a
 * bounded time for the task.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Domain.Tests
{
    // Minimal SMTP listener on 127.0.0.1, with or without AUTH: records the commands and the DATA of each message; stops by itself after 20 s.
    public sealed class ServidorSmtpDeTeste : IDisposable
    {
        /// <summary>
        /// Port 0 makes the OS choose a free port, which the constructor reads back into Porta
        /// after Start.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        /// <summary>
        /// The 20 s countdown starts at construction, and every accept and read awaits this token,
        /// so the server ends even if Dispose is never called.
        /// </summary>
        private readonly CancellationTokenSource limite = new CancellationTokenSource(TimeSpan.FromSeconds(20));
        private readonly Task tarefa;
        private readonly bool ofereceAutenticacao;

        public int Porta { get; }
        public List<string> Comandos { get; } = new List<string>();
        public List<string> Mensagens { get; } = new List<string>();

        public ServidorSmtpDeTeste(bool ofereceAutenticacao = true)
        {
            this.ofereceAutenticacao = ofereceAutenticacao;
            listener.Start();
            Porta = ((IPEndPoint)listener.LocalEndpoint).Port;
            tarefa = Task.Run(Atende);
        }

        private async Task Atende()
        {
            try
            {
                // The loop has no normal exit; cancellation or the stopped listener throws, and
                // the empty catch ends the task quietly.
                while (true)
                {
                    using (var cliente = await listener.AcceptTcpClientAsync(limite.Token))
                    using (var stream = cliente.GetStream())
                    {
                        var leitor = new StreamReader(stream, Encoding.ASCII);
                        // SMTP lines end in CRLF, and AutoFlush pushes each reply out at once so
                        // the client is never left waiting for it.
                        var escritor = new StreamWriter(stream, Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
                        await escritor.WriteLineAsync("220 localhost");
                        string linha;
                        while ((linha = await leitor.ReadLineAsync(limite.Token)) != null)
                        {
                            Comandos.Add(linha);
                            var comando = linha.ToUpperInvariant();
                            // With AUTH offered, the reply is multiline, with a "250-"
                            // continuation and then a final "250 AUTH PLAIN LOGIN". Without it, a
                            // single line tells clients not to authenticate. Any AUTH gets 235
                            // without credentials being checked.
                            if (comando.StartsWith("EHLO"))
                                await escritor.WriteLineAsync(ofereceAutenticacao ? "250-localhost\r\n250 AUTH PLAIN LOGIN" : "250 localhost");
                            else if (comando.StartsWith("AUTH"))
                                await escritor.WriteLineAsync("235 OK");
                            else if (comando.StartsWith("DATA"))
                            {
                                await escritor.WriteLineAsync("354 OK");
                                var dados = new StringBuilder();
                                // Reads until a line that is a lone dot. A leading dot is stripped
                                // and CRLF is re-added, so ".x" is stored as "x\r\n".
                                while ((linha = await leitor.ReadLineAsync(limite.Token)) != ".")
                                    dados.Append(linha.StartsWith(".") ? linha.Substring(1) : linha).Append("\r\n");
                                Mensagens.Add(dados.ToString());
                                await escritor.WriteLineAsync("250 OK");
                            }
                            else if (comando.StartsWith("QUIT"))
                            {
                                await escritor.WriteLineAsync("221 OK");
                                // QUIT leaves the inner loop, which disposes client and stream,
                                // and the outer loop then waits for the next connection.
                                break;
                            }
                            else
                                await escritor.WriteLineAsync("250 OK");
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public void Dispose()
        {
            // Cancel releases the pending awaits, Stop frees the port, and the 5 s bound keeps a
            // stuck task from hanging the test run.
            limite.Cancel();
            listener.Stop();
            tarefa.Wait(TimeSpan.FromSeconds(5));
        }
    }
}
