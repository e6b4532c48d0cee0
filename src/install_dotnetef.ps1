# Makes sure the global tool dotnet-ef is there, installing it when missing.
if (dotnet tool list --global | Select-String -Quiet '^dotnet-ef\s') {
    Write-Output "dotnet-ef is installed"
    exit 0
}
dotnet tool install --global dotnet-ef
exit $LASTEXITCODE
