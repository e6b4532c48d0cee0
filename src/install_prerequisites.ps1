# Makes sure scoop is there, installing it when missing.
if (Get-Command scoop -ErrorAction SilentlyContinue) {
    Write-Output "scoop is installed"
    exit 0
}
Write-Output "Installing scoop"
Invoke-RestMethod -Uri https://get.scoop.sh | Invoke-Expression
if (-not (Get-Command scoop -ErrorAction SilentlyContinue)) {
    exit 1
}
